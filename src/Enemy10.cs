/// <summary>
/// Enemy type with no members of its own; everything it does comes from Enemy.
/// </summary>
public class Enemy10 : Enemy
{
    #region INSPECTOR
    #endregion

    #region CONSTANT
    #endregion

    #region VARIABLE
    #endregion

    #region PROPERTIES
    #endregion

    #region PUBLIC_METHOD
    #endregion

    #region PRIVATE_METHOD
    #endregion

    #region CALLBACK
    #endregion
}
