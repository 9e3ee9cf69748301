// Stands in for the I2 Localization package: with no translation tables, a term translates to itself.
namespace I2.Loc
{
    public static class ScriptLocalization
    {
        public static string Get (string Term) { return Term; }
    }
}
