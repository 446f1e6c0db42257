/*
 * Chooses between interactive main-window use and dialog-box use, where output leaves the form.
 */
namespace PMCommandTool
{
    public enum OperationMode
    {
        MainWindow,
        DialogBox,
    }
}
