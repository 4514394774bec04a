/*
 * An interface whose single parameterless create method supplies an instance of T.
 */
namespace NPool
{
    public interface IObjectFactory<T>
    {
        T create();
    }
}
