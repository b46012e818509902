namespace ToolManager.Helpers
{
    /// <summary>An entry of a choice list: the text shown and the value it stands for.</summary>
    public class ListItem
    {
        public ListItem(object tag, string name)
        {
            Tag = tag;
            Name = name;
        }

        public object Tag { get; }

        public string Name { get; }

        public override string ToString() => Name;
    }
}
