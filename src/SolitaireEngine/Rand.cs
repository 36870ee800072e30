namespace SolitaireEngine {
  /// <summary>
  /// A seeded random generator (splitmix64): the same seed always gives the same numbers, so the
  /// same seed gives the same deal on every platform.
  /// </summary>
  public class Rand {
    /// <summary>
    /// a shared generator seeded from the clock
    /// </summary>
    public static readonly Rand Instance = new Rand();

    ulong state;

    /// <summary>
    /// constructor, seeded from the clock
    /// </summary>
    public Rand() { Reinitialise((int)System.DateTime.Now.Ticks); }

    /// <summary>
    /// start the sequence again from a seed
    /// </summary>
    /// <param name="seed"></param>
    public void Reinitialise(int seed) { state = (ulong)(uint)seed; }

    ulong NextBits() {
      ulong z = (state += 0x9E3779B97F4A7C15UL);
      z = (z ^ (z >> 30)) * 0xBF58476D1CE4E5B9UL;
      z = (z ^ (z >> 27)) * 0x94D049BB133111EBUL;
      return z ^ (z >> 31);
    }

    /// <summary>
    /// a number from 0 to int.MaxValue
    /// </summary>
    /// <returns></returns>
    public int Next() { return (int)(NextBits() >> 33); }

    /// <summary>
    /// a number in [0, 1)
    /// </summary>
    /// <returns></returns>
    public double NextDouble() { return (NextBits() >> 11) * (1.0 / (1UL << 53)); }
  };
};
