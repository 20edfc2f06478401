namespace ObnoRex.RevitCommon.Entity.RevitEnum
{
    /// <summary>
    /// Width and height with an optional length; Length is 0 when the two-argument constructor is
    /// used.
    /// </summary>
    public class SizeType
    {
        public SizeType()
        {

        }
        /// <summary>
        /// 带参构造函数
        /// </summary>
        /// <param name="width">宽度</param>
        /// <param name="height">高</param>
        public SizeType(double width, double height)
        {
            // Length keeps its default of 0 here.
            Width = width;
            Height = height;
        }
        /// <summary>
        /// 带参构造函数
        /// </summary>
        /// <param name="width">宽度</param>
        /// <param name="height">高度</param>
        /// <param name="length">长度</param>
        public SizeType(double width, double height, double length)
        {
            Width = width;
            Height = height;
            Length = length;
        }
        /// <summary>
        /// 宽
        /// </summary>
        public double Width { get; set; }
        /// <summary>
        /// 高
        /// </summary>
        public double Height { get; set; }
        /// <summary>
        /// 长度
        /// </summary>
        public double Length { get; set; }
    }
}
