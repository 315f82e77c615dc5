/*
 * Counts a timer up or down in seconds and shows it in one or more TextMeshPro labels, with
 * SerialiableTimeSpan letting a default duration be set in the inspector. The SetTimer overloads
 * store the start value clamped at zero and render it at once. While running, Update advances the
 * timer by the frame time and renders it through DateTimeFormatProvider into a reused char array,
 * which ReDrawIfDirty copies and pushes to every assigned label. A countdown that reaches zero
 * stops and raises OnTimeComplete.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Whole components of a span, editable in the inspector. The ticks constructor drops anything
/// below a millisecond, and ToTimeSpan rebuilds the span from the five fields.
/// </summary>
[Serializable]
public struct SerialiableTimeSpan
{
    public int hours;
    public int minutes;
    public int seconds;
    public int milliseconds;
    public int days;

    public SerialiableTimeSpan(TimeSpan timespan)
    {
        hours = timespan.Hours;
        minutes = timespan.Minutes;
        seconds = timespan.Seconds;
        milliseconds = timespan.Milliseconds;
        days = timespan.Days;
    }
    public SerialiableTimeSpan(long ticks)
    {
        TimeSpan time = TimeSpan.FromTicks(ticks);
        hours = time.Hours;
        minutes = time.Minutes;
        seconds = time.Seconds;
        milliseconds = time.Milliseconds;
        days = time.Days;
    }
    public TimeSpan ToTimeSpan() => new TimeSpan(days,hours,minutes,seconds, milliseconds);
}

public class TimerToTextRenderer : MonoBehaviour
{
    [Tooltip("Refer to Microsoft's Custom Date and Time String Format")]
    public string timerFormat = "HH:mm:ss";

    public TextMeshProUGUI textMesh;
    public TextMeshProUGUI[] textMeshs;

    private char[] lastArray;
    private char[] chararray;
    /// <summary>
    /// Starts true so the first render always reaches the labels.
    /// </summary>
    private bool isDirty = true;

    [SerializeField]
    private bool runTimerOnStart = true;
    [SerializeField]
    private bool runTimer;
    private double timer;
    [SerializeField]
    private bool m_countDown = true;

    [SerializeField]
    private bool setTimerOnStart;
    [SerializeField]
    private SerialiableTimeSpan defaultTimer;

    [SerializeField]
    private UnityEvent OnTimeComplete;

    public double Timer => timer;

    public void AddOnTimeCompleteListener(UnityAction call)
    {
        OnTimeComplete.AddListener(call);
    }
    public void RemoveOnTimeCompleteListener(UnityAction call)
    {
        OnTimeComplete.RemoveListener(call);
    }

    private void Start()
    {
        if (setTimerOnStart)
        {
            SetTimer(defaultTimer.ToTimeSpan(), m_countDown);
        }
        if (runTimerOnStart)
        {
            StartTimer();
        }
    }

    /// <summary>
    /// Editing the component in the inspector resets the timer to defaultTimer.
    /// </summary>
    private void OnValidate()
    {
        SetTimer(defaultTimer.ToTimeSpan(), m_countDown);

    }

    private void Update()
    {
        if (!runTimer)
            return;

        decimal dTime = (decimal)Time.deltaTime;
        timer = m_countDown ? (double)((decimal)timer - dTime) : (double)((decimal)timer + dTime);
        // A countdown that drops below epsilon is clamped to 0, stopped and completed once;
        // counting up never completes.
        if (timer < double.Epsilon && m_countDown)
        {
            timer = 0;
            StopTimer();
            OnTimeComplete.Invoke();
        }

        SetText(timer);
    }

    /// <summary>
    /// A countdown already at zero completes immediately instead of starting.
    /// </summary>
    public void StartTimer()
    {

        if (m_countDown && timer <= double.Epsilon)
        {
            runTimer = false;
            OnTimeComplete.Invoke();
        }
        else
        {
            runTimer = true;
        }
    }
    public void StopTimer()
    {
        runTimer = false;
    }

    /// <summary>
    /// A countdown measures the time left until the target, and counting up measures the time since
    /// it. A negative span clamps to 0, so a past target for a countdown shows 0.
    /// </summary>
    public void SetTimer(DateTime time, bool countDown)
    {
        TimeSpan span = countDown ? time - DateTime.Now : DateTime.Now - time;
        SetTimer(span.TotalSeconds, countDown);
    }
    public void SetTimer(TimeSpan timeSpan, bool countDown)
    {
        SetTimer(timeSpan.TotalSeconds, countDown);
    }

    public void SetTimer(float totalSeconds, bool countDown)
    {
        m_countDown = countDown;

        timer = Mathf.Max(0, totalSeconds);
        SetText(timer);
    }
    public void SetTimer(double totalSeconds, bool countDown)
    {
        m_countDown = countDown;

        timer = Math.Max(0, totalSeconds);
        SetText(timer);
    }


    public void SetText(DateTime time)
    {
        if (!HasATextMesh())
            return;

        DateTimeFormatProvider.ToDistinctCharArray(time, timerFormat, ref chararray);
        ReDrawIfDirty();


    }
    public void SetText(TimeSpan timespan)
    {
        if (!HasATextMesh())
            return;

        // Negative spans are shown as zero.
        if (timespan.CompareTo(TimeSpan.Zero) <= 0)
        {
            timespan = TimeSpan.Zero;
        }

        DateTimeFormatProvider.ToDistinctCharArray(timespan, timerFormat, ref chararray);
        ReDrawIfDirty();


    }
    /// <summary>
    /// The float converts to double here, so this uses the formatter's seconds overload.
    /// </summary>
    public void SetText(float seconds)
    {


        if (!HasATextMesh())
            return;

        if (seconds <= 0)
        {
            seconds = 0;
        }

        // Marks the text dirty when the formatter had to allocate a new array.
        isDirty |= DateTimeFormatProvider.ToDistinctCharArray(seconds, timerFormat, ref chararray);

        ReDrawIfDirty();


    }
    public void SetText(double seconds)
    {


        if (!HasATextMesh())
            return;

        if (seconds <= 0)
        {
            seconds = 0;
        }

        isDirty |= DateTimeFormatProvider.ToDistinctCharArray(seconds, timerFormat, ref chararray);

        ReDrawIfDirty();


    }

    /// <summary>
    /// Unity's object test treats destroyed components as missing, so rendering is skipped when no
    /// label is alive.
    /// </summary>
    private bool HasATextMesh()
    {
        if (textMesh)
            return true;
        if (textMeshs == null || textMeshs.Length < 1)
            return false;

        for (int i = 0; i < textMeshs.Length; i++)
        {
            if (textMeshs[i])
                return true;
        }
        return false;
    }

    private void ReDrawIfDirty()
    {
        isDirty |= lastArray == null || !lastArray.Equals(chararray);


        if (!isDirty)
            return;

        int length = chararray.Length;
        // lastArray is reallocated only when the length changes, then refilled as a copy of what
        // is shown.
        if (lastArray == null || lastArray.Length != length)
            lastArray = new char[length];

        for (int i = 0; i < length; i++)
        {
            lastArray[i] = chararray[i];
        }


        if (textMesh)
        {
            // Labels receive the char array directly, and SetVerticesDirty asks TextMeshPro to
            // rebuild its mesh.
            textMesh.SetCharArray(chararray);
            textMesh.SetVerticesDirty();
        }
        if (textMeshs != null && textMeshs.Length > 0)
        {
            for (int i = 0; i < textMeshs.Length; i++)
            {
                TextMeshProUGUI mesh = textMeshs[i];
                if (!mesh)
                    continue;

                mesh.SetCharArray(chararray);
                mesh.SetVerticesDirty();
            }
        }
        isDirty = false;
    }
}
