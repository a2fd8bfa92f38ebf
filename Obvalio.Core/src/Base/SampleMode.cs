/*
 * Lists sample modes, numbered from 1, so none is zero.
 */
namespace Obvalio.Core.Base
{
    public enum SampleMode
    {
        N2 = 1,
        Sample,
        Standard,
        InternalStandard,
    }
}
