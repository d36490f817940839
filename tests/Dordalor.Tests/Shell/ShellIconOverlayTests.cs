using System;
using Dordalor.Client.Shell;
using Xunit;

namespace Dordalor.Tests.Shell
{
    /// <summary>
    /// Where the product's overlay handler stands among Explorer's overlay keys (taken in name
    /// order), as ShellIconOverlay reads it before telling whether a fix is needed.
    /// </summary>
    public class ShellIconOverlayTests
    {
        private readonly ShellIconOverlay overlay = new ShellIconOverlay();

        [Fact]
        public void TheLastOfTheProductsKeysGivesItsOneBasedPlace()
        {
            int? place;
            var keys = new[]
            {
                "   OneDrive1", " Dordalor Icon Overlay", "  Other", "Dordalor Icon Overlay Shared", "Zeta",
            };

            Assert.True(this.overlay.TryGetLastDordalorIconPlace(keys, out place));
            Assert.Equal(4, place);
        }

        [Fact]
        public void NoKeyOfTheProductIsNoPlaceAndNoListIsAnError()
        {
            int? place;

            Assert.False(this.overlay.TryGetLastDordalorIconPlace(new[] { "A", "Dordalor Overlay" }, out place));
            Assert.Null(place);
            Assert.Throws<ArgumentNullException>(() => this.overlay.TryGetLastDordalorIconPlace(null, out place));
        }
    }
}
