using System;

namespace CalbeRo.Models
{
    /// <summary>
    /// One column of a grid template, as the grid editor posts it (title, name, width, alignment, key and closed flags).
    /// </summary>
    [Serializable]
    public class TemplateGridEntity
    {
        public string Title { get; set; }
        public string Name { get; set; }
        public int Index { get; set; }
        public string Type { get; set; }
        public int Width { get; set; }
        public string Sort { get; set; }
        public string Remark { get; set; }
        public string GType { get; set; }
        public string Align { get; set; }
        public int PK { get; set; }
        public int Closed { get; set; }
    }
}
