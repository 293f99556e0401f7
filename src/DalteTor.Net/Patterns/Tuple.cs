/*
 * Minimal mutable tuples. The two-item tuple inherits Item1 from the one-item tuple, so it can be
 * passed wherever Tuple<T1> is expected.
 */
namespace DalteTor.Net.Patterns
{
    internal class Tuple<T1>
    {
        public Tuple(T1 item1)
        {
            this.Item1 = item1;
        }

        public T1 Item1
        {
            get;
            set;
        }
    }

    internal class Tuple<T1, T2> : Tuple<T1>
    {
        public Tuple(T1 item1, T2 item2) : base(item1)
        {
            this.Item2 = item2;
        }

        public T2 Item2
        {
            get;
            set;
        }
    }
}
