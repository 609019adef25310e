/*
 * Picks an index into a list of integer weights, either in turn or at weighted random, with the
 * mode cast from the constructor's int; any other mode value makes Rotate return -1.
 */
using UnityEngine;

public class AdRotator
{
    private enum AdRotationType {Sequential, Random};
    
    private AdRotationType rotationType;
    private int[] rotationParams;
    private int[] currentSequence;
    
    public AdRotator(int rotationType, int[] rotationParams)
    {
        this.rotationType = (AdRotationType)rotationType;
        this.rotationParams = rotationParams;
        this.currentSequence = new int[rotationParams.Length];
    }

    public int Rotate()
    {
        var idx = -1;
        switch (rotationType)
        {
                case AdRotationType.Sequential:
                    idx = SequentialChoose();
                    break;
                case AdRotationType.Random:
                    idx = RandomChoose();
                    break;
        }
        return idx;
    }

    /// <summary>
    /// Returns the first index whose count is below its weight, so weights {2,1} give 0, 0, 1, then
    /// the counts are cleared and 0 comes again; -1 comes back only if no weight is positive.
    /// </summary>
    private int SequentialChoose()
    {
        for (var pass = 0; pass < 2; pass++)
        {
            for (var idx = 0; idx < currentSequence.Length; idx++)
            {
                if (currentSequence[idx] < rotationParams[idx])
                {
                    currentSequence[idx]++;
                    return idx;
                }
            }
            ResetCurrentSequence();
        }
        return -1;
    }


    /// <summary>
    /// Draws a point below the weight sum and subtracts weights until the point falls inside one;
    /// with {1,3}, a draw of 2.5 passes index 0 and lands on 1, and the last index is the fallback.
    /// </summary>
    private int RandomChoose()
    {
        float sum = 0;
        foreach (var param in rotationParams)
            sum += param;

        var rand = Random.value * sum;
        for (var i = 0; i < rotationParams.Length; i++)
        {
            if (rand < rotationParams[i])
                return i;
            rand -= rotationParams[i];
        }

        return rotationParams.Length - 1;
    }

    private void ResetCurrentSequence()
    {
        for (var i = 0; i < currentSequence.Length; i++)
            currentSequence[i] = 0;
    }
}
