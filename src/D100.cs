using UnityEngine;

/// <summary>
/// Weighted draw: picks an index with a chance proportional to its weight (weights need not add
/// up to 100; negative weights count as 0).
/// </summary>
public static class D100
{
    /// <summary>
    /// The drawn index; 0 when every weight is 0.
    /// </summary>
    public static int GetIndex(int[] weights)
    {
        if (weights == null || weights.Length == 0)
        {
            return 0;
        }

        int total = 0;
        for (int i = 0; i < weights.Length; i++)
        {
            total += Mathf.Max(0, weights[i]);
        }
        if (total <= 0)
        {
            return 0;
        }

        int roll = Random.Range(0, total);
        for (int i = 0; i < weights.Length; i++)
        {
            int weight = Mathf.Max(0, weights[i]);
            if (roll < weight)
            {
                return i;
            }
            roll -= weight;
        }
        return weights.Length - 1;
    }
}
