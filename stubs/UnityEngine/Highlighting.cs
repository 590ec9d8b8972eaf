// Stand-in for the highlighting package: the settings the game sets, nothing drawn.
namespace HighlightingSystem
{
    public class Highlighter : UnityEngine.Behaviour
    {
        public bool seeThrough;
        public bool occluder;
    }
}
