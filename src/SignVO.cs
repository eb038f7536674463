/// <summary>
/// Two plain data holders: a typed string payload and an int array.
/// </summary>
public class SignVO
{
    public string data;
    public int type;
}

public class SIG_DATA
{
    public int[] ch;
}
