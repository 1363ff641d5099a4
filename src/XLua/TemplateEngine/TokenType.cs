/*
 * Template token kinds: code, evaluated expression or literal text.
 */
namespace XLua.TemplateEngine
{
    public enum TokenType
    {
        Code,
        Eval,
        Text
    }
}
