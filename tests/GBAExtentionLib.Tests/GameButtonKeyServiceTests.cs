/*
 * Tests the shared button service's key-state word. It reads 1023 when idle, and each pressed key
 * clears one bit. A combined button clears the bits of both its keys, and a bit shared by two held
 * buttons comes back only after both are released.
 */
using Xunit;

namespace GBAExtentionLib.Tests
{
    using Key = GameButtonKey;

    // The service is one instance for the process: each test releases every key before it asserts.
    public class GameButtonKeyServiceTests
    {
        private readonly GameButtonKeyService _service = GameButtonKeyService.GetInstance();

        [Fact]
        public void PressedKeyClearsItsBitAndReleaseRestoresIt()
        {
            var idle = _service.GetKeyStates();
            _service.PressKey(Key.A);
            var pressed = _service.GetKeyStates();
            _service.ReleaseKey(Key.A);

            // 1023 has the ten low bits set; a set bit means released and a clear bit means
            // pressed.
            Assert.Equal(1023, idle);
            // 1023 & ~1 is 1022, so only bit 0, for A, goes low.
            Assert.Equal(1023 & ~(1 << 0), pressed);
            Assert.Equal(1023, _service.GetKeyStates());
        }

        [Fact]
        public void CombinedKeysClearBothOfTheirKeys()
        {
            _service.PressKey(Key.LeftUp);
            var diagonal = _service.GetKeyStates();
            _service.ReleaseKey(Key.LeftUp);
            _service.PressKey(Key.AB);
            var ab = _service.GetKeyStates();
            _service.ReleaseKey(Key.AB);

            // LeftUp clears bits 5 and 6: 1023 - 32 - 64 = 927.
            Assert.Equal(1023 & ~(1 << 5 | 1 << 6), diagonal);
            // AB clears bits 0 and 1: 1023 - 1 - 2 = 1020.
            Assert.Equal(1023 & ~(1 << 0 | 1 << 1), ab);
            Assert.Equal(1023, _service.GetKeyStates());
        }

        [Fact]
        public void KeyHeldByTwoButtonsStaysDownUntilBothRelease()
        {
            _service.PressKey(Key.Up);
            _service.PressKey(Key.RightUp);
            _service.ReleaseKey(Key.RightUp);
            var oneHolding = _service.GetKeyStates();
            _service.ReleaseKey(Key.Up);

            // Up still holds bit 6, so the state is 1023 - 64 = 959, even though RightUp has been
            // released.
            Assert.Equal(1023 & ~(1 << 6), oneHolding);
            // Releasing the last holder restores the idle word.
            Assert.Equal(1023, _service.GetKeyStates());
        }
    }
}
