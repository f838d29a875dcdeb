/*
 * Opens a configured link in the browser and then minimizes the game's active window. It does this
 * with Win32 calls imported from the Windows user32.dll.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class WindowMinimizer : MonoBehaviour
{
    [Header("Настройки ссылки")]
    [Tooltip("Ссылка, которая откроется в браузере")]
    [SerializeField] private string urlToOpen = "https://store.steampowered.com/app/XXXXXX/BioFail/";

    [DllImport("user32.dll")]
    private static extern bool ShowWindow(System.IntPtr hWnd, int nCmdShow);

    [DllImport("user32.dll")]
    private static extern System.IntPtr GetActiveWindow();

    public void OpenLinkAndMinimize()
    {
        // A null or empty link skips opening a page, but the window is still minimized.
        if (!string.IsNullOrEmpty(urlToOpen))
        {
            Application.OpenURL(urlToOpen);
            Debug.Log($"[WindowMinimizer] Ссылка открыта: {urlToOpen}");
        }
        MinimizeActiveWindow();
    }
    private void MinimizeActiveWindow()
    {
        System.IntPtr hWnd = GetActiveWindow();

        if (hWnd != System.IntPtr.Zero)
        {
            // 2 is the Win32 show command that minimizes a window. A zero handle means no active
            // window was found, so nothing happens.
            ShowWindow(hWnd, 2);
        }
    }
}
