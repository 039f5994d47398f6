namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// 主界面: one menu entry. Up, Down, Lift and Right hold the ID of the neighbouring entry as
    /// text, empty where there is none; FatherID is the parent entry's ID, also as text. Text
    /// and Text2 are translated through LanguageTable.
    /// </summary>
    public class EMainInterface : EBase
    {
        public int ID { get; set; }

        /// <summary>
        /// Scene object name of the entry.
        /// </summary>
        public string Name { get; set; }

        public string FatherID { get; set; }

        public string Up { get; set; }

        public string Down { get; set; }

        public string Lift { get; set; }

        public string Right { get; set; }

        public string Text { get; set; }

        public string Text2 { get; set; }
    }
}
