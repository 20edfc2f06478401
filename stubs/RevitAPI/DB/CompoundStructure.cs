// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>The layers of a wall, floor or roof type, outside first.</summary>
    public class CompoundStructure : APIObject
    {
        private List<CompoundStructureLayer> layers;

        internal CompoundStructure(IEnumerable<CompoundStructureLayer> layers)
        {
            this.layers = layers.Select(layer => layer.Copy()).ToList();
        }

        /// <summary>Copies of the layers; changes take effect through <see cref="SetLayers"/>.</summary>
        public IList<CompoundStructureLayer> GetLayers()
        {
            return layers.Select(layer => layer.Copy()).ToList();
        }

        public void SetLayers(IList<CompoundStructureLayer> layers)
        {
            this.layers = layers.Select(layer => layer.Copy()).ToList();
        }

        /// <summary>The total thickness of the layers in feet.</summary>
        internal double GetWidth()
        {
            return layers.Sum(layer => layer.Width);
        }

        internal CompoundStructure Copy()
        {
            return new CompoundStructure(layers);
        }
    }
}
