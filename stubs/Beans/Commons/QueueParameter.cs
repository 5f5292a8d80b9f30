// Stand-in for the maker's shared library Beans (not available): a named queue parameter.
namespace Beans.Commons
{
    public class QueueParameter
    {
        public string Name { get; set; }
        public string Value { get; set; }

        public QueueParameter(string name, string value)
        {
            Name = name;
            Value = value;
        }
    }
}
