/*
 * Base layer type that carries only the appearance used to draw it.
 */
namespace GIS
{
    public class Layer
    {
        public LayerAppearance Appearance { get; set; }
    }
}
