/*
 * Base script node with input and output links, a run counter Step and a result object. Run sets
 * the result to null when any input is missing or has no value; otherwise it calls the overridable
 * Impl. Run ignores Impl's return value, so subclasses must set result themselves.
 */
namespace Script
{
    public class Node
    {
        private uint step = 0;
        public uint Step
        {
            get { return step; }
            set { step = value; }
        }

        Node[] inputs = new Node[] { };
        public Node[] InputNodes
        {
            get { return inputs; }
            set { inputs = value; }
        }

        Node[] outputs = new Node[] { };
        public Node[] OutputNodes
        {
            get { return outputs; }
            set { outputs = value; }
        }

        private Context context;

        protected object result;
        public bool HasValue
        {
            get
            {
                return result != null;
            }
        }

        public bool ValueIsNull
        {
            get
            {
                // Counts as null when there is no result or when the result's text is "null", so
                // the string "null" also counts.
                return !HasValue || Value.ToString() == "null";
            }
        }

        public object Value
        {
            get
            {
                return result;
            }
        }

        protected string name = "none";

        public T GetArg<T>(int id, T defaultVal = default(T))
        {
            // Returns the default when the link is empty or the input has no value; a value of
            // another type makes the cast throw InvalidCastException.
            var hasArg = InputNodes[id] != null && InputNodes[id].HasValue;

            return hasArg ? (T)InputNodes[id].Value : defaultVal;
        }

        public void Run()
        {
            // Step is incremented before the input check, so Context counts a skipped node as
            // having run.
            Step++;

            foreach (var input in inputs)
            {
                // A missing or empty input carries null downstream, because dependent nodes see
                // HasValue as false.
                if (input == null || !input.HasValue)
                {
                    result = null;
                    return;
                }
            }

            Impl();
            return;
        }

        protected virtual object Impl()
        {
            return 0;
        }
    }
}
