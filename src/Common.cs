using System;
using System.Threading.Tasks;

/// <summary>
/// Common clases
/// </summary>
public class Common
{
    /// <summary>
    /// Used it for letting UI Control  the possibility to repaint itself. Call this in "Application.DoEvents();" Windows Forms program
    /// </summary>
    public static async void Async_Call(int delayMilliseconds, Action action)
    {

        // The continuation resumes on the captured UI context, so the action runs on the UI thread
        // after the delay lets it repaint.
        await Task.Delay(delayMilliseconds);

        action.Invoke();

    }

}
