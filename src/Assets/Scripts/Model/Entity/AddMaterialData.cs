using UnityEngine;

namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// An overlay material a character wears for a while (hit flash, status glow), on the
    /// object whose renderers get it.
    /// </summary>
    public class AddMaterialData
    {
        /// <summary>
        /// Resource name of the material, used to find the entry again when it is removed.
        /// </summary>
        public string name;

        public float time;

        public Material material;

        public GameObject objects;
    }
}
