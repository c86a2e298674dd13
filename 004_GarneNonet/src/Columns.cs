/*
 * Holds a serializable list of column settings, each storing width, visibility and position as XML
 * attributes, sortable by column index.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;



namespace GarneNo.net
{
    [Serializable]
    public class Columns
    {
        /// <summary>
        /// Serialized as one Fields element that wraps a Field element for each entry.
        /// </summary>
        [XmlArray("Fields"), XmlArrayItem("Field", typeof(Field))]
        public List<Field> Fields { get; set; }

        public class Field: IComparable<Field>
        {
            [XmlAttribute()]
            public String UniqNameField { get; set; }
            [XmlAttribute()]
            public String Name { get; set; }
            [XmlAttribute()]
            public int Width { get; set; }
            [XmlAttribute()]
            public bool Visible { get; set; }
            [XmlAttribute()]
            public int ColumnIndex { get; set; }

            /// <summary>
            /// Compares by ColumnIndex alone, so List.Sort puts columns in index order; e.g. a
            /// field at index 2 compared with one at index 5 returns -1.
            /// </summary>
            public int CompareTo(Field field)
            {
                if (field.ColumnIndex == this.ColumnIndex) {
                    return 0;
                } else if (field.ColumnIndex < this.ColumnIndex) {
                    return 1;
                } else { 
                    return -1;
                }
            }
        }
    }

}
