using UnityEngine;

namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// A renderer hidden while a character is invisible: type is the renderer's class name
    /// ("SkinnedMeshRenderer" or "MeshRenderer") and obj the object that carries it. Compared by
    /// reference.
    /// </summary>
    public class CharMaterialType
    {
        public string type;

        public GameObject obj;
    }
}
