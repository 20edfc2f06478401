// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A parameter of an element: its definition, how it stores its value (<see cref="StorageType"/>) and the
    /// value. Lengths are in feet, angles in radians.
    /// </summary>
    public class Parameter : APIObject
    {
        private object value;

        internal Parameter(Element element, Definition definition, StorageType storageType, ElementId id,
            bool isReadOnly = false, bool isShared = false)
        {
            Element = element;
            Definition = definition ?? throw new ArgumentNullException(nameof(definition));
            StorageType = storageType;
            Id = id ?? ElementId.InvalidElementId;
            IsReadOnly = isReadOnly;
            IsShared = isShared;
        }

        /// <summary>The element the parameter belongs to.</summary>
        internal Element Element { get; }

        public Definition Definition { get; }

        /// <summary>The id of the parameter: for a built-in one, the id of its <see cref="BuiltInParameter"/>.</summary>
        public ElementId Id { get; }

        public StorageType StorageType { get; }

        public bool IsReadOnly { get; internal set; }

        /// <summary>True for a parameter from a shared parameter file.</summary>
        public bool IsShared { get; }

        /// <summary>True once a value is set.</summary>
        public bool HasValue => value != null;

        public double AsDouble()
        {
            return StorageType == StorageType.Double && value != null ? (double)value : 0;
        }

        public int AsInteger()
        {
            return StorageType == StorageType.Integer && value != null ? (int)value : 0;
        }

        /// <summary>The text of a string parameter; null for other storage types or when unset.</summary>
        public string AsString()
        {
            return StorageType == StorageType.String ? (string)value : null;
        }

        public ElementId AsElementId()
        {
            return StorageType == StorageType.ElementId && value != null ? (ElementId)value : ElementId.InvalidElementId;
        }

        /// <summary>The value as the host shows it, in the document's display units.</summary>
        public string AsValueString()
        {
            throw new NotImplementedException("Parameter.AsValueString");
        }

        public bool Set(double value)
        {
            return SetValue(StorageType.Double, value);
        }

        public bool Set(int value)
        {
            return SetValue(StorageType.Integer, value);
        }

        public bool Set(string value)
        {
            return SetValue(StorageType.String, value);
        }

        public bool Set(ElementId value)
        {
            return SetValue(StorageType.ElementId, value ?? throw new ArgumentNullException(nameof(value)));
        }

        /// <summary>Stores a value of the parameter's storage type; a read-only parameter refuses it.</summary>
        private bool SetValue(StorageType storageType, object newValue)
        {
            if (IsReadOnly)
            {
                throw new InvalidOperationException("The parameter " + Definition.Name + " is read-only.");
            }
            if (storageType != StorageType)
            {
                throw new ArgumentException("The parameter " + Definition.Name + " stores " + StorageType + ", not " + storageType + ".");
            }
            value = newValue;
            return true;
        }
    }
}
