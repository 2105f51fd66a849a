// Stand-in for the RuntimePainting package's LayerMode (a painting layer setting): the type only.
namespace RuntimePainting
{
    public enum LayerMode
    {
    }
}
