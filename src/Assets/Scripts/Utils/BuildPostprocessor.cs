/*
 * Declares an empty class with no members or behavior.
 */
namespace Assets.Scripts.Utils {
    public class BuildPostprocessor {
    }
}
