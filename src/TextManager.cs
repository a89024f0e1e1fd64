using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System;

/// <summary>
/// Text Manager
/// 다국어 지원을 위한 텍스트 매니저입니다.
/// </summary>
public class TextManager : MonoBehaviour
{
    /// <summary>
    /// Each list holds the text in language column order; sysLanguage is used as the index into
    /// that list.
    /// </summary>
    private Dictionary<string, List<string>> mementoDictionary; // Text Key - (Eng, Korean, Japanese)
    private List<string> indexList; // Text Key
    private List<string> englishList;
    private List<string> koreanList;
    private List<string> japaneseList;
    private int sysLanguage = MementoConstants.LOCALIZE_KOREAN; // Default Value

    // Singleton
    public static TextManager mTextManager = null;

    // Unity code zone
    void Awake()
    {
        // Singleton
        if (mTextManager == null)
        {
            mTextManager = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // The duplicate is still destroyed after Awake finishes, so it also reads the text
            // file once.
            Destroy(gameObject);
        }

        // 시스템 언어 설정 받아오기.
        sysLanguage = GainSystemLanguage();
        
        // 메멘토 키즈의 텍스트를 저장할 딕셔너리 Dictionary(Map) 초기화
        mementoDictionary = new Dictionary<string, List<string>>();
        
        // 메멘토의 텍스트 데이터 파일을 읽는다.
        ReadTextData();
    }

    void Start()
    {

    }

    /// <summary>
    /// 메멘토의 텍스트 데이터 파일을 읽는다.
    /// </summary>
    private void ReadTextData()
    {
        // Resources 아래에서 읽어온다.
        TextAsset pText = Resources.Load(MementoConstants.TEXT_FILE_PATH, typeof(TextAsset)) as TextAsset;
        string[] lineArray = pText.text.Split('\n');

        foreach (string lines in lineArray)
        {
            // 각 줄은 키와 3개 언어로 구성된다.
            string[] dataArray = lines.Split('|');

            // Reading stops at the first line with fewer than four fields, for example a trailing
            // empty line, so every line after it is ignored.
            if (dataArray.Length < 4) 
            {
                break;
            } // For exceptional data

            List<string> langStrings = new List<string>();

            // index 0번은 키이므로 저장하지 않는다.
            langStrings.Add(dataArray[1]);
            langStrings.Add(dataArray[2]);
            langStrings.Add(dataArray[3]);
            
            // A key that appears twice makes Dictionary.Add throw, so keys must be unique in the
            // file.
            mementoDictionary.Add(dataArray[0], langStrings);
        }
    }

    /// <summary>
    /// 사용할 언어 설정을 받아온다. 현재는 항상 영어를 사용한다.
    /// </summary>
    /// <returns>언어 설정 값</returns>
    private int GainSystemLanguage()
    {
        return MementoConstants.LOCALIZE_ENGLISH;
    }

    // Get a string through the Text Key.
    // * Generateing GC to Convert a String!
    public string GetString(string key)
    {
        // A missing key yields an empty string rather than an exception.
        if (mementoDictionary.ContainsKey(key) == false)
        {
            return string.Empty;
        }

        string target = mementoDictionary[key][sysLanguage];

        if (target != null)
        {
            // Convert the UTF-8 format
            return ConvertUTF8NewLine(target);
        }

        return string.Empty;
    }

    // Convert the UTF-8 format for Android Text System
    public string ConvertUTF8NewLine(string content)
    {
        // Get the Bytes of the original String
        byte[] originalBytes = System.Text.Encoding.UTF8.GetBytes(content);

        int originalLength = originalBytes.Length;
        List<byte> newByteList = new List<byte>();

        for (int i = 0; i < originalLength; i++)
        {
            if (originalBytes[i] == 92)
            {
                // 다음 바이트도 읽을 수 있다면,
                if (originalLength > i + 1 && originalBytes[i + 1] == 110)
                {
                    // 개행 캐릭터로 저장한다. (10)
                    newByteList.Add(10);

                    // 다음 바이트인 n 문자를 건너뛴다.
                    i++;
                }
                else
                {
                    newByteList.Add(originalBytes[i]);
                }
            }
            else
            {
                newByteList.Add(originalBytes[i]);
            }
        }

        // Create a new Bytes
        byte[] convertBytes = newByteList.ToArray();
        // 바이트를 문자열로 변환하여 반환
        return System.Text.Encoding.UTF8.GetString(convertBytes);
    }
}
