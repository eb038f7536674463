/// <summary>
/// This class could be used to check if an expression is null. Implicitly operators ensure its usage is the same as a boolean:
/// an instance converts to true when it is not null and to false when it is null.
/// </summary>
public abstract class ImplicitNullChecker
{
    protected ImplicitNullChecker() { }

    public static implicit operator bool(ImplicitNullChecker checker)
    {
        // Reference comparison, so no equality overload in a derived type can change the result.
        return !ReferenceEquals(checker, null);
    }
}
