namespace PELVILIA.model
{
    /// <summary>
    /// A k-element combination of the indices 0..n-1, stepped through in lexicographic order:
    /// for n = 4, k = 2 the order is {0,1}, {0,2}, {0,3}, {1,2}, {1,3}, {2,3}.
    /// </summary>
    public class Combination
    {
        private readonly int n;
        private readonly int[] data;

        public Combination(int n, int k)
        {
            this.n = n;
            data = new int[k];
            for (int i = 0; i < k; i++)
            {
                data[i] = i;
            }
        }

        private Combination(int n, int[] data)
        {
            this.n = n;
            this.data = data;
        }

        /// <summary>
        /// The next combination, or null after the last one.
        /// </summary>
        public Combination Successor()
        {
            int k = data.Length;
            int i = k - 1;
            while (i >= 0 && data[i] == n - k + i)
            {
                i--;
            }
            if (i < 0)
            {
                return null;
            }
            int[] next = (int[])data.Clone();
            next[i]++;
            for (int j = i + 1; j < k; j++)
            {
                next[j] = next[j - 1] + 1;
            }
            return new Combination(n, next);
        }

        /// <summary>
        /// The elements of set at this combination's indices, in ascending index order.
        /// </summary>
        public int[] ApplyToInt(int[] set)
        {
            int[] result = new int[data.Length];
            for (int i = 0; i < data.Length; i++)
            {
                result[i] = set[data[i]];
            }
            return result;
        }
    }
}
