// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A shared parameter file: groups of parameter definitions, read from and written back to the host's text
    /// format (tab-separated *META/META, *GROUP/GROUP and *PARAM/PARAM lines; written as UTF-16). Every group or
    /// definition created is written to the file at once.
    /// </summary>
    public class DefinitionFile : APIObject
    {
        private static readonly Dictionary<ParameterType, string> DataTypes = new Dictionary<ParameterType, string>
        {
            [ParameterType.Text] = "TEXT",
            [ParameterType.Integer] = "INTEGER",
            [ParameterType.Number] = "NUMBER",
            [ParameterType.Length] = "LENGTH",
            [ParameterType.Area] = "AREA",
            [ParameterType.Angle] = "ANGLE",
            [ParameterType.YesNo] = "YESNO",
        };

        private readonly string path;

        private DefinitionFile(string path)
        {
            this.path = path;
            Groups = new DefinitionGroups(this);
        }

        public DefinitionGroups Groups { get; }

        /// <summary>The file at the path, read; null when there is no such file or it cannot be read.</summary>
        internal static DefinitionFile Open(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return null;
            }
            var file = new DefinitionFile(path);
            var groups = new Dictionary<string, DefinitionGroup>();
            try
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    string[] cells = line.Split('\t');
                    if (cells[0] == "GROUP" && cells.Length >= 3)
                    {
                        groups[cells[1]] = file.Groups.Add(new DefinitionGroup(file, int.Parse(cells[1], CultureInfo.InvariantCulture), cells[2]));
                    }
                    else if (cells[0] == "PARAM" && cells.Length >= 7 && groups.TryGetValue(cells[5], out DefinitionGroup group))
                    {
                        var options = new ExternalDefinitionCreationOptions(cells[2], TypeOf(cells[3]))
                        {
                            Visible = cells[6] != "0",
                            UserModifiable = cells.Length < 9 || cells[8] != "0",
                        };
                        group.Definitions.Add(new ExternalDefinition(options, new Guid(cells[1]), cells.Length > 7 ? cells[7] : string.Empty));
                    }
                }
            }
            catch (Exception exception) when (exception is FormatException || exception is IOException || exception is OverflowException)
            {
                return null;
            }
            return file;
        }

        /// <summary>Writes the groups and definitions to the file.</summary>
        internal void Save()
        {
            var text = new StringBuilder();
            text.AppendLine("# This is a Revit shared parameter file.");
            text.AppendLine("# Do not edit manually.");
            text.AppendLine("*META\tVERSION\tMINVERSION");
            text.AppendLine("META\t2\t1");
            text.AppendLine("*GROUP\tID\tNAME");
            List<DefinitionGroup> groups = Groups.Cast<DefinitionGroup>().ToList();
            foreach (DefinitionGroup group in groups)
            {
                text.AppendLine("GROUP\t" + group.Id.ToString(CultureInfo.InvariantCulture) + "\t" + group.Name);
            }
            text.AppendLine("*PARAM\tGUID\tNAME\tDATATYPE\tDATACATEGORY\tGROUP\tVISIBLE\tDESCRIPTION\tUSERMODIFIABLE");
            foreach (DefinitionGroup group in groups)
            {
                foreach (ExternalDefinition definition in group.Definitions)
                {
                    text.AppendLine(string.Join("\t", "PARAM", definition.GUID.ToString(), definition.Name,
                        DataTypes.TryGetValue(definition.ParameterType, out string type) ? type : "TEXT", string.Empty,
                        group.Id.ToString(CultureInfo.InvariantCulture), definition.Visible ? "1" : "0", definition.Description,
                        definition.UserModifiable ? "1" : "0"));
                }
            }
            File.WriteAllText(path, text.ToString(), Encoding.Unicode);
        }

        private static ParameterType TypeOf(string dataType)
        {
            return DataTypes.Where(p => p.Value == dataType).Select(p => p.Key).DefaultIfEmpty(ParameterType.Text).First();
        }
    }
}
