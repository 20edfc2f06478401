// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Globalization;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A parameter of an element: its definition, how it stores its value (<see cref="StorageType"/>) and the
    /// value. Lengths are in feet, angles in radians. Some built-in parameters show a property of the element
    /// (its type, its line style, a wall's width): they read and write the element instead of a value of their own.
    /// </summary>
    public class Parameter : APIObject
    {
        private readonly Func<Element, object> read;
        private readonly Action<Element, object> write;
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

        /// <summary>A parameter that shows a property of the element; read-only when <paramref name="write"/> is null.</summary>
        internal Parameter(Element element, Definition definition, StorageType storageType, ElementId id,
            Func<Element, object> read, Action<Element, object> write)
            : this(element, definition, storageType, id, write == null)
        {
            this.read = read;
            this.write = write;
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
        public bool HasValue => Value != null;

        /// <summary>The value as stored (null when unset).</summary>
        internal object Value => read != null ? read(Element) : value;

        public double AsDouble()
        {
            return StorageType == StorageType.Double && Value is double d ? d : 0;
        }

        public int AsInteger()
        {
            return StorageType == StorageType.Integer && Value is int i ? i : 0;
        }

        /// <summary>The text of a string parameter; null for other storage types or when unset.</summary>
        public string AsString()
        {
            return StorageType == StorageType.String ? Value as string : null;
        }

        public ElementId AsElementId()
        {
            return StorageType == StorageType.ElementId && Value is ElementId id ? id : ElementId.InvalidElementId;
        }

        /// <summary>
        /// The value as the host shows it in the add-in's project units, without a unit symbol: lengths in whole
        /// millimetres, areas in square metres and angles in degrees (two decimals), Yes/No as 是/否, an element
        /// id as the element's name; null when unset.
        /// </summary>
        public string AsValueString()
        {
            object current = Value;
            if (current == null)
            {
                return null;
            }
            switch (StorageType)
            {
                case StorageType.Double:
                    double d = (double)current;
                    switch (Definition.ParameterType)
                    {
                        case ParameterType.Length:
                            return (Math.Round(UnitUtils.ConvertFromInternalUnits(d, DisplayUnitType.DUT_MILLIMETERS)) + 0.0).ToString(CultureInfo.InvariantCulture);
                        case ParameterType.Area:
                            return UnitUtils.ConvertFromInternalUnits(d, DisplayUnitType.DUT_SQUARE_METERS).ToString("0.00", CultureInfo.InvariantCulture);
                        case ParameterType.Angle:
                            return (d * 180 / Math.PI).ToString("0.00", CultureInfo.InvariantCulture);
                        default:
                            return d.ToString(CultureInfo.InvariantCulture);
                    }
                case StorageType.Integer:
                    int i = (int)current;
                    if (Definition.ParameterType == ParameterType.YesNo)
                    {
                        return i != 0 ? "是" : "否";
                    }
                    return i.ToString(CultureInfo.InvariantCulture);
                case StorageType.ElementId:
                    return Element?.Document?.Lookup((ElementId)current)?.Name ?? string.Empty;
                default:
                    return (string)current;
            }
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

        /// <summary>Gives the parameter its first value, as the element is made (no transaction needed).</summary>
        internal void Initialize(object initialValue)
        {
            if (write != null)
            {
                write(Element, initialValue);
            }
            else
            {
                value = initialValue;
            }
        }

        /// <summary>
        /// Stores a value of the parameter's storage type; false for a value of another storage type. A read-only
        /// parameter refuses it, and so does a document with no open transaction.
        /// </summary>
        private bool SetValue(StorageType storageType, object newValue)
        {
            if (IsReadOnly)
            {
                throw new InvalidOperationException("The parameter " + Definition.Name + " is read-only.");
            }
            if (storageType != StorageType)
            {
                return false;
            }
            Element?.Document?.EnsureModifiable();
            Initialize(newValue);
            return true;
        }
    }
}
