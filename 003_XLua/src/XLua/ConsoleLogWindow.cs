using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// In-game log console: keeps every line the application logs, with its type, while it is
/// enabled, and shows each as a Text under contentGo; its panel shows or hides, and its buttons
/// clear the lines or close the panel.
/// </summary>
public class ConsoleLogWindow : MonoBehaviour
{
    public static List<string> m_logEntries = new List<string>();
    public static List<LogType> m_logTypeEntries = new List<LogType>();

    public bool m_IsVisible;
    public GameObject contentGo;
    public GameObject panelGo;
    public Button clearBtn;
    public Button closeBtn;

    void OnEnable()
    {
        Application.logMessageReceived += OnLog;
        if (clearBtn)
        {
            clearBtn.onClick.AddListener(Clear);
        }
        if (closeBtn)
        {
            closeBtn.onClick.AddListener(() => SetVisible(false));
        }
        SetVisible(m_IsVisible);
    }

    void OnDisable()
    {
        Application.logMessageReceived -= OnLog;
        if (clearBtn)
        {
            clearBtn.onClick.RemoveAllListeners();
        }
        if (closeBtn)
        {
            closeBtn.onClick.RemoveAllListeners();
        }
    }

    void OnLog(string condition, string stackTrace, LogType type)
    {
        m_logEntries.Add(condition);
        m_logTypeEntries.Add(type);
        if (contentGo)
        {
            var line = new GameObject("line").AddComponent<Text>();
            line.transform.SetParent(contentGo.transform, false);
            line.text = condition;
            line.color = type == LogType.Log ? Color.white : type == LogType.Warning ? Color.yellow : Color.red;
        }
    }

    void Clear()
    {
        m_logEntries.Clear();
        m_logTypeEntries.Clear();
        if (contentGo)
        {
            for (int i = 0; i < contentGo.transform.childCount; i++)
            {
                Destroy(contentGo.transform.GetChild(i).gameObject);
            }
        }
    }

    public void SetVisible(bool visible)
    {
        m_IsVisible = visible;
        if (panelGo)
        {
            panelGo.SetActive(visible);
        }
    }
}
