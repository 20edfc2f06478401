/*
 * Describes one grid cell: its number, row and column, center, corner points, boundary lines,
 * direction points, basis vectors, walking direction and user. Cells are mutable property bags
 * with two pieces of logic. The CellType getter turns an unset value into Available, and Clone
 * builds a new cell from a subset of another cell's values.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.CellHelp.entity
{
     [Serializable]
    public class Cell
    {
         /// <summary>
         /// Backing field for CellType; it holds the enum's zero value until it is set or first
         /// read.
         /// </summary>
         private CellType cellType;

         /// <summary>
        /// 编号
        /// </summary>
        public string Num { get; set; }

        /// <summary>
        /// 边界线集
        /// </summary>
        public List<Line> Lines { get; set; }

        /// <summary>
        /// 行号
        /// </summary>
        public int RowNum { get; set; }

        /// <summary>
        /// 格子列
        /// </summary>
        public int ColumnNum { get; set; }

        /// <summary>
        /// 具体坐标
        /// </summary>
        public XYZ Center { get; set; }

        /// <summary>
        /// 格子的上方向坐标
        /// </summary>
        public XYZ UpCenter { get; set; }
        /// <summary>
        /// 格子的下方向坐标
        /// </summary>
        public XYZ DownCenter { get; set; }
        /// <summary>
        /// 格子的左方向坐标
        /// </summary>
        public XYZ LeftCenter { get; set; }
        /// <summary>
        /// 格子的右方向坐标
        /// </summary>
        public XYZ RightCenter { get; set; }

        /// <summary>
        /// 使用图块的重力小房间（极其重要）
        /// </summary>
        public XYZ useXyz { get; set; }


        /// <summary>
        /// 走廊小格子得边界格子
        /// </summary>
        public bool CorridorBoundaryCell { get; set; }

        /// <summary>
        /// 左上角顶点坐标
        /// </summary>
        public XYZ leftUp { get; set; }

        /// <summary>
        /// 右上角顶点坐标
        /// </summary>
        public XYZ RightUp { get; set; }

        /// <summary>
        /// 左下角顶点坐标
        /// </summary>
        public XYZ LeftDown { get; set; }

        /// <summary>
        /// 右下角顶点坐标
        /// </summary>
        public XYZ RightDown { get; set; }


        /// <summary>
        /// 存储四个方向,y轴的单位向量  
        /// </summary>
        public XYZ BasisY { get; set; }
        /// <summary>
        /// 存储四个方向，y轴的单位向量的反向量
        /// </summary>
        public XYZ BasisNegateY { get; set; }
        /// <summary>
        /// 存储四个方向，x轴的单位向量
        /// </summary>
        public XYZ BasisX { get; set; }
        /// <summary>
        /// 存储四个方向,x轴的单位向量的反向量
        /// </summary>
        public XYZ BasisNegateX { get; set; }

        /// <summary>
        /// 当前格子的走动方向
        /// </summary>
        public XYZ WalkingDirection { get; set; }

        public CellType CellType
        {
            get
            {
                // A zero value is treated as unset and replaced by Available on read, so a new
                // Cell reports Available, and a cell explicitly set to the zero value also reads
                // back as Available.
                if (cellType == 0)
                {
                    cellType = CellType.Available;
                }
                return cellType;
            }
            set
            {
                cellType = value;
            }
        }

        /// <summary>
        /// The source's Center and four corners must be set. The clone's Lines are rebuilt from the
        /// corners in the order leftUp, RightUp, RightDown, LeftDown and back to leftUp, not copied
        /// from the source's Lines. Line.CreateBound throws if two consecutive corners coincide.
        /// </summary>
        public static Cell Clone(Cell cellSource)
        {
            // Only type, user, center, number, row and column are carried over, with Center
            // rebuilt as a new XYZ. Corners, direction points, basis vectors, walking direction,
            // useXyz and CorridorBoundaryCell keep their defaults in the clone.
            var cell = new Cell
            {
                CellType = cellSource.CellType,
                CellUser = cellSource.CellUser,
                Center = new XYZ(cellSource.Center.X, cellSource.Center.Y, cellSource.Center.Z),
                Num = cellSource.Num,
                RowNum = cellSource.RowNum,
                ColumnNum = cellSource.ColumnNum,
                Lines = new List<Line>()
                {
                    Line.CreateBound(cellSource.leftUp, cellSource.RightUp),
                    Line.CreateBound(cellSource.RightUp, cellSource.RightDown),
                    Line.CreateBound(cellSource.RightDown, cellSource.LeftDown),
                    Line.CreateBound(cellSource.LeftDown, cellSource.leftUp)
                }
            };
            return cell;
        }

        /// <summary>
        /// 格子使用者
        /// </summary>
        public CellUser CellUser { get; set; }

        /// <summary>
        /// Leaves every property at its default; callers fill the cell through the setters.
        /// </summary>
        public Cell() { }
    }
}
