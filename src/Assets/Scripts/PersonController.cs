/*
 * Exposes itself as the static instance on Awake. It converts small numbers to Chinese numerals
 * and adds lingQi to the shared Person, updating the LingQiText label that Program assigns.
 */
using UnityEngine;
using UnityEngine.UI;

public class PersonController : MonoBehaviour
{
    public static PersonController instance;
    public Text LingQiText;//灵气显示

    private void Awake()
    {
        instance = this;
    }

    //数字转中文，如 3 -> 三，12 -> 十二
    public string TurnNumToCN(int num)
    {
        string cn = "零一二三四五六七八九";
        if (num < 10)
            return cn[num].ToString();
        // 12 drops the tens digit and gives 十二; 30 gives 三十; 25 gives 二十五.
        return (num < 20 ? "" : cn[num / 10].ToString()) + "十" + (num % 10 == 0 ? "" : cn[num % 10].ToString());
    }

    //灵气增加并显示
    public void ShowLingQiAddAmountToField(long amount)
    {
        Person person = Person.GetInstance();
        person.lingQi += amount;
        LingQiText.text = "灵气" + person.lingQi;
    }
}
