namespace PELVILIA.model
{
    /// <summary>
    /// Pair of values. It lives in PELVILIA.model so that it wins over System.Tuple in the files
    /// of this namespace.
    /// </summary>
    public class Tuple<A, B>
    {
        public A First { get; private set; }
        public B Second { get; private set; }

        public Tuple(A first, B second)
        {
            First = first;
            Second = second;
        }
    }

    public class Triple<A, B, C>
    {
        public A First { get; private set; }
        public B Second { get; private set; }
        public C Third { get; private set; }

        public Triple(A first, B second, C third)
        {
            First = first;
            Second = second;
            Third = third;
        }
    }

    public class Quadruple<A, B, C, D>
    {
        public A First { get; private set; }
        public B Second { get; private set; }
        public C Third { get; private set; }
        public D Fourth { get; private set; }

        public Quadruple(A first, B second, C third, D fourth)
        {
            First = first;
            Second = second;
            Third = third;
            Fourth = fourth;
        }
    }
}
