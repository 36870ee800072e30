/// <summary>
/// A ConfirmModal callback.
/// </summary>
public delegate void myConfirmModalFunc();
