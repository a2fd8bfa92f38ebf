/*
 * Declares what the host platform offers to modules: a closed flag, its main window and bar
 * objects, menu and dock registration by type full name, running an Action through OnUpdateUI, and
 * adding communication log text.
 */
using System;

namespace Obvalio.Core.Interface
{
    /// <summary>
    /// 主平台接口
    /// </summary>
    public interface IApplication
    {
        bool IsCloseed { get; set; }
        /// <summary>
        /// Window and bar objects are typed as object, so callers must cast them to a concrete UI
        /// type.
        /// </summary>
        object MainWin { get;}
        object MainWinToolBar { get; }
        object MainWinExperStateBar { get;}
        object MainWinStatusBar { get; }
        
        //菜单
        void AddMenu(string name, string title);
        void AddMenuItem(string menuName, string title, string typefullname);
        void OnUpdateUI(Action action);
        void AddCommunicationLog(string sql);
        object OnShowMenu(string typefullname, string controlname, bool isShow);
        void ShowDockPaneItem(string typefullname, string controlname, bool isshow = false, int start = 0, int index = 0);
        void ShowDock(string typefullname, string controlname, bool isshow = false);
    }
}
