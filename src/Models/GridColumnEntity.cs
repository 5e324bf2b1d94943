using System;
using System.Collections.Generic;

namespace CalbeRo.Models
{
    /// <summary>
    /// One column of a user's grid settings (name, title, order, width, visible state).
    /// </summary>
    [Serializable]
    public class GridColumnEntity
    {
        public GridColumnEntity()
        {
        }

        public string GID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int Index { get; set; }
        public int Width { get; set; }
        public int VisibleState { get; set; }
    }
}
