/*
 * Picks a value at random by weight. Add sums the ranks, and GetRandomValue walks the entries,
 * adding each rank's share of the total until that running sum reaches the supplied number, which
 * is expected in 0 to 1.
 */
using System.Collections.Generic;

public class FrequencyArray<T>
{
    private class ValueInfo
    {
        public T value;
        public float rank;
    }

    private float sumRank;
    private List<ValueInfo> values = new List<ValueInfo>();

    public void Add(T value, float rank)
    {
        sumRank += rank;
        values.Add(new ValueInfo(){ value = value, rank = rank });
    }

    public bool GetRandomValue(float random, out T value)
    {
        value = default(T);

        // With no entries, or ranks that total zero, this returns false and the default value.
        if (sumRank == 0)
        {
            return false;
        }

        float sumRand = 0;

        for (int i = 0; i < values.Count; i++)
        {
            ValueInfo info = values[i];

            // For ranks 1 and 3 the shares are 0.25 and 1.0, so 0.2 picks the first and 0.6 the
            // second.
            sumRand += info.rank / sumRank;

            if (random <= sumRand)
            {
                value = info.value;
                return true;
            }
        }

        return false;
    }
}
