// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Security.Cryptography;
using System.Text;

namespace Autodesk.Revit.DB
{
    /// <summary>The id of a kind of failure; equal when the GUIDs are equal.</summary>
    public class FailureDefinitionId
    {
        private FailureDefinitionId(Guid guid, string name)
        {
            Guid = guid;
            Name = name;
        }

        internal Guid Guid { get; }

        /// <summary>The failure's name (group and member of <see cref="BuiltInFailures"/>).</summary>
        internal string Name { get; }

        public override bool Equals(object obj) => obj is FailureDefinitionId other && other.Guid == Guid;

        public override int GetHashCode() => Guid.GetHashCode();

        public static bool operator ==(FailureDefinitionId left, FailureDefinitionId right) =>
            left is null ? right is null : left.Equals(right);

        public static bool operator !=(FailureDefinitionId left, FailureDefinitionId right) => !(left == right);

        /// <summary>The id of a built-in failure, a GUID made from its name.</summary>
        internal static FailureDefinitionId Named(string name)
        {
            using (MD5 md5 = MD5.Create())
            {
                return new FailureDefinitionId(new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(name))), name);
            }
        }
    }
}
