/*
 * Extension methods that shuffle a list in place with Fisher–Yates, using either a supplied
 * System.Random or Unity's global random generator.
 */
using System;
using System.Collections.Generic;
public static class ListShuffler {
    public static void Shuffle<T>(this IList<T> list, Random random) {
        int n = list.Count;
        while (n > 1) {
            n--;
            // Next(n + 1) picks k from 0 to n inclusive; lists with zero or one items stay
            // unchanged.
            int k = random.Next(n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }

    public static void Shuffle<T>(this IList<T> list) {
        int n = list.Count;
        while (n > 1) {
            n--;
            // Range's integer upper bound is exclusive, so this also yields 0 to n.
            int k = UnityEngine.Random.Range(0, n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }
}
