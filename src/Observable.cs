using System.Collections.Generic;

/// <summary>
/// Value cell that reports changes: setting Value to something different raises
/// OnChanged(this, oldValue, newValue). Setting the same value again raises nothing.
/// </summary>
public class Observable<T>
{
    public delegate void ChangedHandler(Observable<T> sender, T oldValue, T newValue);

    public event ChangedHandler OnChanged;

    private T _value;

    public Observable()
    {
    }

    public Observable(T value)
    {
        _value = value;
    }

    public T Value
    {
        get => _value;
        set
        {
            if (EqualityComparer<T>.Default.Equals(_value, value))
                return;
            var oldValue = _value;
            _value = value;
            OnChanged?.Invoke(this, oldValue, value);
        }
    }

    public override string ToString()
    {
        return _value?.ToString() ?? "";
    }
}
