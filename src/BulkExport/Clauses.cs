using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace MArcImportExport.BulkExport
{
    /// <summary>
    /// The clauses and operators the advanced search offers, read from Data\Clauses.xml (or
    /// Data\Clauses.&lt;culture&gt;.xml when there is one) beside the program.
    /// </summary>
    [XmlRoot("Clauses")]
    public class Clauses
    {
        [XmlElement("Clause")]
        public List<SupportedClause> Clause = new List<SupportedClause>();

        [XmlElement("Operator")]
        public SupportedOperator[] Operators = new SupportedOperator[0];

        public void Load(string cultureName)
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data");
            string file = Path.Combine(folder, "Clauses." + cultureName + ".xml");
            if (!File.Exists(file))
            {
                file = Path.Combine(folder, "Clauses.xml");
            }
            using (FileStream stream = File.OpenRead(file))
            {
                Clauses loaded = (Clauses)new XmlSerializer(typeof(Clauses)).Deserialize(stream);
                Clause = loaded.Clause;
                Operators = loaded.Operators;
            }
        }
    }

    /// <summary>
    /// A search field: its name shown to the user, its name on the server, the kind of input it
    /// takes and its operator group (1-3), or the label kind (4 personal, 5 global, 6 retention).
    /// </summary>
    public class SupportedClause
    {
        [XmlAttribute]
        public string ClauseType { get; set; }

        [XmlAttribute]
        public string SearchClause { get; set; }

        [XmlAttribute]
        public string ControlType { get; set; }

        [XmlAttribute]
        public int OperatorType { get; set; }
    }

    public class SupportedOperator
    {
        [XmlAttribute]
        public int Id { get; set; }

        [XmlAttribute]
        public string Sql { get; set; }

        [XmlAttribute]
        public string Type { get; set; }
    }
}
