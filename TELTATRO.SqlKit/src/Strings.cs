/*
 * Static helpers that pass an id and text s to StringManager, using this type to select this
 * library's strings.
 */
namespace TELTATRO.SqlKit {
    using TELTATRO.CoreKit;

    internal abstract class Strings : StringManager {
        public static string Get( int id, string s ) {
            return StringManager.Get( typeof( Strings ), id, s );
        }
        public static string GetSL( int id, string s ) {
            return StringManager.GetSL( typeof( Strings ), id, s );
        }
    }
}
