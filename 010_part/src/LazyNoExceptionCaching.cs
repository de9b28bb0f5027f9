using System;

/// <summary>
/// Like Lazy, but a factory that throws caches nothing: the exception reaches the caller and the
/// next read runs the factory again.
/// </summary>
public class LazyNoExceptionCaching<T>
{
    private readonly Func<T> _valueFactory;
    private bool _hasValue;
    private T _value;

    public LazyNoExceptionCaching(Func<T> valueFactory)
    {
        _valueFactory = valueFactory;
    }

    public T Value
    {
        get
        {
            if (!_hasValue)
            {
                _value = _valueFactory();
                _hasValue = true;
            }

            return _value;
        }
    }
}
