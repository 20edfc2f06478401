/*
 * Describes one level: its numeric value, name, marker text, building and structural elevations, a
 * URL and a content marker. The seven-argument constructor copies each argument into its property,
 * with uri going to URL. The parameterless constructor leaves strings null and doubles at 0. No
 * units or conversions are applied, so callers decide how Level, LevelHeight and StoryHeight are
 * measured.
 */
namespace ObnoRex.RevitCommon.Entity.RevitProjectInfo
{
    public class DFLevelMsg
    {
        public DFLevelMsg()
        {
        }

        public DFLevelMsg(double level, string levelName, string levelHeard, double levelHeight, double storyHeight,
            string uri, string markerLevel)
        {
            Level = level;
            LevelName = levelName;
            LevelHeard = levelHeard;
            LevelHeight = levelHeight;
            StoryHeight = storyHeight;
            URL = uri;
            MarkerLevel = markerLevel;
        }

        /// <summary>
        /// 标高值
        /// </summary>
        public double Level { get; set; }

        /// <summary>
        /// 标高名称
        /// </summary>
        public string LevelName { get; set; }

        /// <summary>
        /// 标高标志
        /// </summary>
        public string LevelHeard { get; set; }

        /// <summary>
        /// 建筑标高
        /// </summary>
        public double LevelHeight { get; set; }

        /// <summary>
        /// 结构标高
        /// </summary>
        public double StoryHeight { get; set; }

        /// <summary>
        /// Url
        /// </summary>
        public string URL { get; set; }

        /// <summary>
        /// 内容标记
        /// </summary>
        public string MarkerLevel { get; set; }
    }
}
