/*
 * Three winding values; None is first, so it is the default zero value.
 */
using System.Xml.Serialization;

namespace XmlProcessing
{
    public enum ClockWiseDirection
    {
        None,
        ClockWise,
        CounterClockWise
    }
}
