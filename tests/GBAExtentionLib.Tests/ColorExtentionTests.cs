/*
 * Checks that a renderer pixel gains alpha 0xFF while its RGB bytes stay unchanged.
 */
using CJToolkit.Util;
using Xunit;

namespace GBAExtentionLib.Tests
{
    public class ColorExtentionTests
    {
        [Fact]
        public void RendererPixelBecomesOpaqueAndKeepsItsColour()
        {
            Assert.Equal(0xFF12AB34u, 0x0012AB34u.GetColorInteger());
        }
    }
}
