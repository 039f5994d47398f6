namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// 特效。
    /// </summary>
    public class EPreloadEffect
    {
        /// <summary>
        /// Plain data record; Name and Type stay null until assigned, Size stays 0.
        /// </summary>
        public EPreloadEffect()
        {
        }

        /// <summary>
        /// 名称。
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 种类。
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// 预加载大小。
        /// </summary>
        public float Size { get; set; }
    }
}
