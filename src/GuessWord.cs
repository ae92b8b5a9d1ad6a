/*
 * Builds a row of letter boxes for GameManager.answer and fills them from typed text. Start calls
 * LayoutInputField, which sizes boxes to fit the parent's width, places one row per word for a
 * two-word answer, and opens the soft keyboard. InputAnswer writes letters into inputFields in
 * order and sets isInputConplate, which drives the check animator and OnClickCheckBtn. The effect
 * methods switch on a particle object and can hide it after one run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuessWord : MonoBehaviour
{
    public GameObject inputFieldPre;  //文本输入框预制体
    public Transform parent; //文本父物体
    [HideInInspector]
    public float actualSpace;  //实际间隔
    [HideInInspector]
    public float actualSideLenght;  //实际边长
    [HideInInspector]
    float actualEdgeSpace;//实际左右边距
    [HideInInspector]
    public float actualFontSize;  //实际字体大小
    string ModelName;  //模型名字
    int currentChooseFieldIndex; //当前选中输入框下标
    public Animator textBoxAni;
    public Animator guessCheckAni;
    public GameObject excellent_Text;
    public GameObject effect;
    public GameObject checkButton;
    public GameObject closeButton;

    int index = 0;
    [HideInInspector]
    public bool isInputConplate;

    [HideInInspector]
    float minSpace = 20f;
    public float maxSideLength = 180f;
    public float initialSideLength = 135f;
    float initialFontSize = 105f;
    [HideInInspector]
    public List<Text> inputFields = new List<Text>();

    void Start()
    {
        LayoutInputField(GameManager.answer);
        isInputConplate = false;
    }

    public void OnClickCheckBtn()
    {
        // The buttons are hidden only once every box holds a letter.
        if (isInputConplate)
        {
            checkButton.gameObject.SetActive(false);
            closeButton.gameObject.SetActive(false);
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.G))
        {
            // Pressing G sends the whole answer through InputAnswer, filling every box and marking
            // input complete.
            InputAnswer(GameManager.answer);
        }
    }

    /// <summary>
    /// 布局输入框
    /// </summary>
    /// <param name="modelName">模型名</param>
    void LayoutInputField(string modelName)
    {
        if (modelName.Contains(" "))
        {
            // Only the first two words are laid out, and both rows take their box size from the
            // longer word so all boxes match.
            string[] words = modelName.Split(' ');
            string firstWord = words[0];
            string secondWord = words[1];

            if (firstWord.Length >= secondWord.Length)
            {
                CreatInputField(firstWord.Length, firstWord.Length, true, true);
                CreatInputField(firstWord.Length, secondWord.Length, true, false);
            }
            else
            {
                CreatInputField(secondWord.Length, firstWord.Length, true, true);
                CreatInputField(secondWord.Length, secondWord.Length, true, false);
            }

        }
        else
        {
            CreatInputField(modelName.Length, modelName.Length, false, false);
        }

        currentChooseFieldIndex = 0;
        // Hands over this object's name and "InputAnswer", the public method below that takes the
        // typed string.
        PELRINO.CommomUtils.ShowSoftKeyboard(this.name, "InputAnswer");
    }

    private void CreatInputField(int longestRowLength, int rowLength, bool isTwoLine, bool isUpperRow)
    {
        // Short rows use the fixed maximum size. Five boxes of 180 with gaps of 20 in a parent
        // 1000 wide give an edge margin of (1000 - 980) / 2 = 10 and a font size of 180 / 135 *
        // 105 = 140.
        if (longestRowLength <= 5)
        {
            actualSideLenght = maxSideLength;
            actualSpace = minSpace;
            actualFontSize = (int)((actualSideLenght / initialSideLength) * initialFontSize);
            actualEdgeSpace = (parent.GetComponent<RectTransform>().rect.width - (rowLength * (actualSideLenght + actualSpace) - actualSpace)) / 2;
        }
        else
        {
            actualSpace = minSpace;
            // Longer rows shrink to fit with a gap on every side. For 8 letters in a width of
            // 1000, side = (1000 - 9 * 20) / 8 = 102.5, the font size truncates to 79, and the
            // margin is (1000 - 960) / 2 = 20.
            actualSideLenght = (parent.GetComponent<RectTransform>().rect.width - (longestRowLength + 1) * actualSpace) / longestRowLength;
            actualFontSize = (int)((actualSideLenght / initialSideLength) * initialFontSize);
            actualEdgeSpace = (parent.GetComponent<RectTransform>().rect.width - (rowLength * (actualSideLenght + actualSpace) - actualSpace)) / 2;
        }

        for (int i = 0; i < rowLength; i++)
        {
            GameObject field = Instantiate(inputFieldPre);
            field.GetComponent<RectTransform>().sizeDelta = new Vector2(actualSideLenght, actualSideLenght);
            field.transform.Find("Text").GetComponent<Text>().fontSize = (int)actualFontSize;
            // Each Text is registered in creation order, before parenting.
            inputFields.Add(field.transform.GetChild(0).GetComponent<Text>());
            field.transform.SetParent(parent);
            field.transform.localScale = new Vector3(1, 1, 1);
            if (isTwoLine && isUpperRow)
            {
                // X is the box centre measured from the parent's centre: the left edge, then the
                // margin, then i steps of side plus gap, then half a side.
                float posX = -(parent.GetComponent<RectTransform>().rect.width / 2) + actualEdgeSpace + (actualSideLenght + actualSpace) * i + actualSideLenght / 2;
                // The two rows sit half a side plus half a gap above and below zero, leaving one
                // gap between them.
                float posY = actualSideLenght / 2 + actualSpace / 2;
                float posZ = 0;
                field.transform.localPosition = new Vector3(posX, posY, posZ);
            }
            else if (isTwoLine && !isUpperRow)
            {
                float posX = -(parent.GetComponent<RectTransform>().rect.width / 2) + actualEdgeSpace + (actualSideLenght + actualSpace) * i + actualSideLenght / 2;
                float posY = -(actualSideLenght / 2 + actualSpace / 2);
                float posZ = 0;
                field.transform.localPosition = new Vector3(posX, posY, posZ);
            }
            else if (!isTwoLine)
            {
                float posX = -(parent.GetComponent<RectTransform>().rect.width / 2) + actualEdgeSpace + (actualSideLenght + actualSpace) * i + actualSideLenght / 2;
                float posY = 0;
                float posZ = 0;
                field.transform.localPosition = new Vector3(posX, posY, posZ);
            }
        }
    }

    //点击答案添加后的方法
    public void InputAnswer(string str)
    {
        //去掉空格
        if (str.Contains(" "))
        {
            str = str.Replace(" ", string.Empty);
        }

        int strLen = str.Length; //答案长度
        char[] typedChars = str.ToCharArray();
        for (int i = 0; i < inputFields.Count; i++)
        {
            // Until tutorial 2 is complete, each typed character shows the correct answer letter
            // at that position instead of the character typed, up to the typed length.
            if (!Tutorial.Instance.LoadTutorial2IsComplate())
            {
                if (i >= strLen)
                {
                    break;
                }
                if (GameManager.answer.Contains(" "))
                {
                    string answerLetters = GameManager.answer.Replace(" ", string.Empty);
                    char[] answerChars = answerLetters.ToCharArray();
                    inputFields[i].text = answerChars[i].ToString();
                }
                else
                {
                    char[] answerChars = GameManager.answer.ToCharArray();
                    inputFields[i].text = answerChars[i].ToString();
                }
            }
            else
            {
                if (i < strLen)
                {
                    inputFields[i].text = typedChars[i].ToString();
                }
                else
                {
                    // Boxes past the typed text are cleared so deletions show.
                    inputFields[i].text = string.Empty;
                }
            }
        }


        // Completion depends only on length: as many characters as boxes.
        if (strLen >= inputFields.Count)
        {
            isInputConplate = true;
            guessCheckAni.SetBool("IsComplate", isInputConplate);
        }
        else
        {
            isInputConplate = false;
            guessCheckAni.SetBool("IsComplate", isInputConplate);
        }
    }

    public void BackSpaceAnswer()
    {
        // Steps back one box and clears it; at index 0 nothing happens.
        if (currentChooseFieldIndex > 0)
        {
            currentChooseFieldIndex--;
            inputFields[currentChooseFieldIndex].text = string.Empty;
        }
    }

    public void PlayGuessSuccessEffect()
    {
        PlayEffect(effect, true);
    }

    void PlayEffect(GameObject effectObj, bool autoStop = false)
    {
        effectObj.SetActive(true);
        // The true argument includes inactive children.
        ParticleSystem[] particleSystemArray = effectObj.GetComponentsInChildren<ParticleSystem>(true);
        foreach (var item in particleSystemArray)
        {
            item.Play();
        }

        if (autoStop)
        {
            StartCoroutine(AutoStop(effectObj));
        }
    }

    IEnumerator AutoStop(GameObject effectObj)
    {
        // The duration comes from a ParticleSystem on the effect object itself, not from its
        // children.
        float duration = effectObj.GetComponent<ParticleSystem>().main.duration;
        yield return new WaitForSeconds(duration);
        effectObj.SetActive(false);
    }
}
