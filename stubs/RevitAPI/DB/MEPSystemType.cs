// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>
    /// The type of a system (a piping system type, for example): its abbreviation and classification, which the
    /// read-only RBS_SYSTEM_CLASSIFICATION_PARAM shows by its name (循环供水, 循环回水; 其他 for any other).
    /// </summary>
    public class MEPSystemType : ElementType
    {
        internal MEPSystemType()
        {
            AddParameter(BuiltInParameter.RBS_SYSTEM_CLASSIFICATION_PARAM, e => ClassificationName(((MEPSystemType)e).SystemClassification), null);
        }

        public string Abbreviation { get => Get<string>(); internal set => Set(value); }

        public MEPSystemClassification SystemClassification { get => Get<MEPSystemClassification>(); internal set => Set(value); }

        private static string ClassificationName(MEPSystemClassification classification)
        {
            switch (classification)
            {
                case MEPSystemClassification.SupplyHydronic:
                    return "循环供水";
                case MEPSystemClassification.ReturnHydronic:
                    return "循环回水";
                default:
                    return "其他";
            }
        }
    }
}
