namespace LorriRel
{
    /// <summary>
    /// A combo box entry: the text shown and the number it stands for.
    /// </summary>
    public class ComboListItem
    {
        public string Text;
        public int ItemData;

        public ComboListItem(string sText, int nItemData)
        {
            Text = sText;
            ItemData = nItemData;
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
