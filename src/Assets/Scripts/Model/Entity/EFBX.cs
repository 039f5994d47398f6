/*
 * Effect-replacement entity holding a name, a part name and two particle scale factors, with no
 * behaviour of its own.
 */
using System;
namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// 替换特效
    /// </summary>
    public class EFBX : EBase
    {
        public EFBX() { }
        public int ID { get; set; }
        public String Name { get; set; }
        public String PartName { get; set; }
        public float ParticleScale { get; set; }
        public float ParticleSizeScale { get; set; }
    }
}
