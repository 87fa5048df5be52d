//物品二级分类，在一级分类中的序号
public enum SecondVariety
{
    /// <summary>
    /// Program casts its integer second categories to these members.
    /// </summary>
    zero, one, two, three, four, five, six, seven
}
