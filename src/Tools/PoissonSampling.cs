using System.Collections.Generic;
using UnityEngine;

namespace Quavelia.PostPoners.Tools
{
    /// <summary>
    /// Poisson disc style sampling: keeps points more than minDistance apart, using a grid of cells
    /// minDistance wide.
    /// </summary>
    public class PoissonSampling
    {
        public float minDistance = 1f;
        public int sampleRetries = 10;
        public Vector2 dimensions;
        public int seed;

        /// <summary>
        /// A cell holding Vector2.zero is treated as empty by CheckGridAround.
        /// </summary>
        private Vector2[,] grid;
        private List<Vector2> samples = new List<Vector2>();
        private List<Vector2> active = new List<Vector2>();
        private int dimensionX, dimensionY;
        /// <summary>
        /// Static tables shared by every instance, built on the first SampleRegion call.
        /// </summary>
        private static float[] CalcSin;
        private static float[] CalcCos;
        /// <summary>
        /// 720 entries give rotation steps of 0.5 degrees.
        /// </summary>
        private static int AmountPreCalc = 720;

        /// <summary>
        /// Contains the grid data of the calculated posiions
        /// </summary>
        public Vector2[,] Grid { get => grid; set => grid = value; }
        /// <summary>
        /// Gets the total size of the dimensions
        /// </summary>
        public Vector2 RealSize { get => dimensions; }
        /// <summary>
        /// Gets the middle of position of the calculation bounds
        /// </summary>
        public Vector2 Middle { get => RealSize / 2; }

        /// <summary>
        /// Samples the dimensional area with the specified seed and the min distance which must be kep between a point
        /// </summary>
        /// <returns></returns>
        public List<Vector2> SampleRegion()
        {
            if (CalcSin is null)
                PreCalc();

            bool placed = false;

            // Must run before the first insert because it reallocates the grid.
            ResetData();

            // Insert the first val in the center
            InsertInGrid(new Vector2(dimensions.x / 2, dimensions.y / 2));

            // Sets the seed if it is not 0
            if (seed != 0)
                Random.InitState(seed);

            // A non-zero seed reseeds Unity's shared Random, which also affects other users of it.
            // The loop ends once every active point has failed sampleRetries candidates.
            while (active.Count != 0)
            {
                // Get a random sample from active
                int randIndex = Random.Range(0, active.Count);
                Vector2 sample = active[randIndex];

                // Generate random points
                Vector2 newPoint = Vector2.zero;
                for (int i = 0; i < sampleRetries; i++)
                {
                    // Candidates lie between minDistance and twice minDistance from their source
                    // point.
                    float distance = Random.Range(minDistance, minDistance * 2);
                    Vector2 direction = RotateVector(new Vector2(0, distance));
                    newPoint = (sample + direction);

                    // Determine if the generated point is near another point
                    int x, y;
                    GetGridIndex(newPoint, out x, out y);
                    placed = CheckGridAround(x, y, newPoint);
                    if (placed)
                        break;
                }

                if (placed)
                {
                    // Set the new point in the grid
                    InsertInGrid(newPoint);
                }
                else
                {
                    // A point whose candidates all failed is retired and never picked again.
                    active.RemoveAt(randIndex);
                }
            }
            // This is the internal list, cleared and refilled by the next SampleRegion call.
            return samples;
        }

        /// <summary>
        /// Checks if the near fields have the sample place or not
        /// </summary>
        /// <param name="xStart">The x axes of the sample field</param>
        /// <param name="yStart">The y axes of the sample field</param>
        /// <param name="sample">The sample to test</param>
        /// <returns></returns>
        private bool CheckGridAround(int xStart, int yStart, Vector2 sample)
        {
            // Candidates outside the grid are rejected.
            if (xStart < 0 || xStart >= dimensionX || yStart < 0 || yStart >= dimensionY)
                return false;

            // Check if any point is near the sample
            for (int x = xStart - 1; x <= xStart + 1; x++)
            {
                for (int y = yStart - 1; y <= yStart + 1; y++)
                {
                    // valid grid posiion
                    if (x >= 0 && x < dimensionX && y >= 0 && y < dimensionY)
                    {
                        Vector2 pos = Grid[x, y];
                        // valid position -> collision occured
                        if (!(pos.x == 0 && pos.y == 0))
                        {
                            // Vector2 values widen to Vector3 with z = 0, so this is the plain 2D
                            // distance. Only the 3x3 cells around the candidate are checked, so a
                            // cell holds one point: a second one would replace the first in the grid.
                            if ((x == xStart && y == yStart) || Vector3.Distance(pos, sample) <= minDistance)
                                return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Roatates a vector withc the precalculated sin and cos values
        /// </summary>
        /// <param name="currentDirection">The vector to rotate</param>
        /// <returns></returns>
        private Vector2 RotateVector(Vector2 currentDirection = new Vector2())
        {
            Vector2 newDirection = currentDirection;
            float x = currentDirection.x;
            float y = currentDirection.y;

            // Integer Range excludes the upper bound, so every index is valid.
            int preCalcIndex = Random.Range(0, AmountPreCalc);
            float cos = CalcCos[preCalcIndex];
            float sin = CalcSin[preCalcIndex];

            newDirection.x = (cos * x) - (sin * y);
            newDirection.y = (sin * x) + (cos * y);
            return newDirection;
        }

        /// <summary>
        /// Inserts a new position in to the grid list and into the samples
        /// </summary>
        /// <param name="sample">The sample to insert</param>
        /// <returns>True when the position was set, false when the index was out of range</returns>
        private bool InsertInGrid(Vector2 sample)
        {
            int gridX, gridY;
            GetGridIndex(sample, out gridX, out gridY);
            // Points that fall outside the grid are neither stored nor sampled from.
            if (gridX < 0 || gridX >= dimensionX || gridY < 0 || gridY >= dimensionY)
                return false;
            Grid[gridX, gridY] = sample;
            samples.Add(sample);
            active.Add(sample);
            return true;
        }

        /// <summary>
        /// Calculates the grid index based from a 2D coordinate
        /// </summary>
        /// <param name="pos">2D coordinate</param>
        /// <param name="x">X-index</param>
        /// <param name="y">Y-index</param>
        private void GetGridIndex(Vector2 pos, out int x, out int y)
        {
            // For example, minDistance 2 and pos (5.5, 3) give cell (2, 1). Negative coordinates
            // give negative indices, which the bounds checks reject.
            x = Mathf.FloorToInt(pos.x / minDistance);
            y = Mathf.FloorToInt(pos.y / minDistance);
        }

        /// <summary>
        /// Resets the data fot beginning calculation
        /// </summary>
        private void ResetData()
        {
            // For example, dimensions (10, 7) with minDistance 2 give a 5 x 3 grid.
            dimensionX = Mathf.FloorToInt(dimensions.x / minDistance);
            dimensionY = Mathf.FloorToInt(dimensions.y / minDistance);
            Grid = new Vector2[dimensionX, dimensionY];
            active.Clear();
            samples.Clear();
        }

        /// <summary>
        /// Pre-calculates the sin and cos values of the supported angles for faster calculation
        /// </summary>
        private static void PreCalc()
        {
            CalcSin = new float[AmountPreCalc];
            CalcCos = new float[AmountPreCalc];

            for (int i = 0; i < AmountPreCalc; i++)
            {
                float calcAngle = ((float)i / AmountPreCalc) * 360f;
                float angle = Mathf.Deg2Rad * calcAngle;
                CalcSin[i] = Mathf.Sin(angle);
                CalcCos[i] = Mathf.Cos(angle);
            }
        }
    }
}
