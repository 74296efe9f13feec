namespace BravoVo.UserControls
{
    /// <summary>功能菜单的大按钮（图标、文字、快捷键），行为与 MainMenuMinBtn 相同。</summary>
    public class MainMenuMaxbtn : MainMenuMinBtn
    {
    }
}

namespace BravoVo.UserControls.mainMenu
{
    /// <summary>功能菜单中单独一行的按钮（图标、文字、快捷键），行为与 MainMenuMinBtn 相同。</summary>
    public class MainMenuSinglebtn : MainMenuMinBtn
    {
    }
}
