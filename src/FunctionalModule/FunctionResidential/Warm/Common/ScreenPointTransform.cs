/*
 * Maps a screen pixel to a model point in the active view by applying the pixel's fraction across
 * the view's window rectangle to the view's zoom corners. Plans give X and Y with Z set to 0.
 * North or south elevations and sections vary X and Z, east or west ones vary Y and Z, and a
 * section facing none of these returns null.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Drawing;
using ObnoRex.RevitCommon.ExpansionModule;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common
{
	public class ScreenPointTransform
	{
		public static XYZ CoordinateTransition(System.Drawing.Point point, Document doc, UIDocument uIdoc)
		{
			View av = doc.ActiveView;
			UIView avUIView = null;
			IList<UIView> UiViewList = uIdoc.GetOpenUIViews();
			foreach (UIView uv in UiViewList)
			{
				if (uv.ViewId.Equals(av.Id))
				{
					avUIView = uv;
					break;
				}
			}
			Autodesk.Revit.DB.Rectangle wRec = avUIView.GetWindowRectangle();
			double W = wRec.Right - wRec.Left;//长
			double H = wRec.Bottom - wRec.Top;//宽

			//转换
			//得到鼠标点所处长宽的百分比
			double W1 = (point.X - wRec.Left) / W;
			// Screen Y grows downward, so the fraction is measured up from the bottom edge; e.g.
			// Top 100, Bottom 500 and point.Y 400 give 0.25.
			double H1 = (wRec.Bottom - point.Y) / H;

			// The first zoom corner is the lower left and the second the upper right.
			IList<XYZ> zoomCorners = avUIView.GetZoomCorners();
			XYZ XYZ1 = zoomCorners[0];
			XYZ XYZ2 = zoomCorners[1];
			XYZ newXYZ = null;

			View view = doc.ActiveView;

			if (view is ViewSection && (view.ViewType == ViewType.Elevation || view.ViewType == ViewType.Section))
			{
				if (JtView.IsNorth(view as ViewSection) || JtView.IsSouth(view as ViewSection))
				{
					double X3 = XYZ2.X - XYZ1.X;
					double Z3 = XYZ2.Z - XYZ1.Z;
					double X4 = X3 * W1;
					double Z4 = Z3 * H1;
					newXYZ = new XYZ(XYZ1.X + X4, XYZ1.Y, XYZ1.Z + Z4);
				}

				if (JtView.IsEast(view as ViewSection) || JtView.IsWest(view as ViewSection))
				{
					double Y3 = XYZ2.Y - XYZ1.Y;
					double Z3 = XYZ2.Z - XYZ1.Z;
					double Y4 = Y3 * W1;
					double Z4 = Z3 * H1;
					newXYZ = new XYZ(XYZ1.X, XYZ1.Y + Y4, XYZ1.Z + Z4);
				}
			}
			else
			{
				double X3 = XYZ2.X - XYZ1.X;
				double Y3 = XYZ2.Y - XYZ1.Y;
				double X4 = X3 * W1;
				double Y4 = Y3 * H1;
				newXYZ = new XYZ(XYZ1.X + X4, XYZ1.Y + Y4, 0);
			}
			return newXYZ;
		}
	}

}
