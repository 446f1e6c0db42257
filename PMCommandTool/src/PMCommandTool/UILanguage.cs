/*
 * Interface language choices, with Unknown and Default beside named languages.
 */
namespace PMCommandTool
{
    enum UILanguage
    {
        Unknown,
        Default,
        English,
        Japanese,
    }
}
