/*
 * Copies a coordinate pair to the outputs, changing only x. When the output system is one of six
 * listed types and x exceeds 1,000,000, the millions are dropped; the input system is not
 * consulted.
 */
using System.Xml.Serialization;
using System.Resources;

namespace RALTAZO.DataProcessing
{
    public class CoordinateTransformation
    {
        
        public static void Transfor(double x_in, double y_in,  ICoordinateSystem inputSystem,
            ref double x_out, ref double y_out, ICoordinateSystem outputSystem)
        {
            if (outputSystem != null)
            {
                if (outputSystem.CoordinateSystemType == CoordinateSystemType.SC63_X
                    || outputSystem.CoordinateSystemType == CoordinateSystemType.SC42
                    || outputSystem.CoordinateSystemType == CoordinateSystemType.SC63_C
                    || outputSystem.CoordinateSystemType == CoordinateSystemType.SC63_P
                    || outputSystem.CoordinateSystemType == CoordinateSystemType.SC63_T
                    || outputSystem.CoordinateSystemType == CoordinateSystemType.SC63)
                {
                    if (x_in > 1000000)
                    {
                        // Example: 5,400,000 becomes 400,000, while exactly 1,000,000 is left as
                        // it is.
                        x_in = x_in % 1000000;
                    }
                }
            }
            x_out = x_in;
            y_out = y_in;
        }
    }
}
