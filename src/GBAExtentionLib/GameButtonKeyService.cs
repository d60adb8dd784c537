/*
 * A process-wide singleton that counts presses for each GBA key and packs them into a 16-bit key
 * word. PressKey and ReleaseKey adjust the counts, with combined buttons expanding to two keys.
 * GetKeyStates reports a key as held while its count is above zero.
 */
using System;
using System.Collections.Generic;

namespace GBAExtentionLib
{
    using Key = GameButtonKey;

    public class GameButtonKeyService
    {
        private static GameButtonKeyService _instance;
        /// <summary>
        /// These are counts, not flags, so when two buttons hold the same key, such as a single key
        /// and a combination containing it, the key stays pressed until both release.
        /// </summary>
        private readonly Dictionary<Key, int> _keyState;

        private GameButtonKeyService()
        {
            _keyState = new Dictionary<Key, int>()
                {
                    {Key.A, default(int)},
                    {Key.B, default(int)},
                    {Key.Start, default(int)},
                    {Key.Select, default(int)},
                    {Key.Up, default(int)},
                    {Key.Down, default(int)},
                    {Key.Left, default(int)},
                    {Key.Right, default(int)},
                    {Key.L, default(int)},
                    {Key.R, default(int)}
                };
        }

        public static GameButtonKeyService GetInstance()
        {
            return _instance ?? (_instance = new GameButtonKeyService());
        }

        public UInt16 GetKeyStates()
        {
            // Bits are active-low: the low ten bits start set, meaning released, and a pressed key
            // clears the bit at its enum's numeric value.
            UInt16 keyStates = 0x3FF;
            foreach (var button in _keyState)
            {
                if (button.Value > 0)
                {
                    keyStates &= (UInt16)~(1 << (int)button.Key);
                }
                else
                {
                    keyStates |= (UInt16)(1 << (int)button.Key);
                }
            }

            return keyStates;
        }

        public void PressKey(GameButtonKey button)
        {
            if (_keyState.ContainsKey(button))
            {
                _keyState[button]++;
            }
            else if ((short)button >= 100)
            {
                var key1 = ((short)button & 0xFF00) >> 8;
                var key2 = (short)button & 0xFF;
                if (_keyState.ContainsKey((Key)key1))
                    _keyState[(Key)key1]++;
                if (_keyState.ContainsKey((Key)key2))
                    _keyState[(Key)key2]++;
            }
        }

        public void ReleaseKey(GameButtonKey button)
        {
            if (_keyState.ContainsKey(button))
            {
                _keyState[button]--;
            }
            else if ((short)button >= 100)
            {
                var key1 = ((short)button & 0xFF00) >> 8;
                var key2 = (short)button & 0xFF;
                if (_keyState.ContainsKey((Key)key1))
                    _keyState[(Key)key1]--;
                if (_keyState.ContainsKey((Key)key2))
                    _keyState[(Key)key2]--;
            }
        }
    }
}
