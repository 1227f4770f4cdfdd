/*
 * Weighted random picker: Add stores each value with a rank and keeps the total. GetRandomValue
 * adds each rank's share of that total until the running sum reaches the given number.
 */
using System.Collections.Generic;

public class FrequencyArray<T>
{
    private class ValueInfo
    {
        public T value;
        public float rank;
    }

    private List<ValueInfo> values = new List<ValueInfo>();
    private float sumRank = 0f;

    public void Add(T value, float rank)
    {
        sumRank += rank;
        values.Add(new ValueInfo { value = value, rank = rank });
    }

    public bool GetRandomValue(float random, out T value)
    {
        value = default(T);
        // With no values added, or ranks summing to zero, no value is chosen.
        if (sumRank == 0f)
        { return false; }

        float sumValue = 0f;
        for (int i = 0; i < values.Count; i++)
        {
            ValueInfo info = values[i];
            // For ranks 1 and 3 (total 4) the sums are 0.25 and 1.0, so 0.2 picks the first value
            // and 0.6 the second.
            sumValue += info.rank / sumRank;
            if (random <= sumValue)
            {
                value = info.value;
                return true;
            }
        }
        return false;
    }
}
