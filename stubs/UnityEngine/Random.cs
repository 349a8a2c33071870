// Stand-in for UnityEngine (Unity engine): Random, a seeded xorshift128 generator.
using System;

namespace UnityEngine
{
    public static class Random
    {
        [Serializable]
        public struct State { internal uint s0, s1, s2, s3; }

        static State _state = Seeded(Environment.TickCount);

        public static State state { get => _state; set => _state = value; }

        public static void InitState(int seed) { _state = Seeded(seed); }

        static State Seeded(int seed)
        {
            uint s = (uint)seed;
            uint Next() { s = 1812433253u * s + 1u; return s; }
            var st = new State { s0 = Next(), s1 = Next(), s2 = Next(), s3 = Next() };
            if ((st.s0 | st.s1 | st.s2 | st.s3) == 0) st.s0 = 1;
            return st;
        }

        static uint NextUInt()
        {
            uint t = _state.s0 ^ (_state.s0 << 11);
            _state.s0 = _state.s1; _state.s1 = _state.s2; _state.s2 = _state.s3;
            _state.s3 = _state.s3 ^ (_state.s3 >> 19) ^ t ^ (t >> 8);
            return _state.s3;
        }

        // In [0, 1], both ends included.
        public static float value => (NextUInt() & 0x7FFFFF) / (float)0x7FFFFF;

        public static float Range(float min, float max) => min + (max - min) * value;
    }
}
