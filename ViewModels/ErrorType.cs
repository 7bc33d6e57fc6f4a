namespace ViewModels
{
    /// <summary>
    /// Values travel as ints, so each kind has its own value.
    /// </summary>
    public enum ErrorType
    {
        Unknown = 0,
        //comunication error            
        Comunication = 1,
        //any database related error
        Database = 2,
        //authorization
        Authorization = 3,
        //invalid parameter
        InvalidParameter = 4,
        //not found
        NotFound = 5,
        //invalid model
        InvalidModel = 6,
        //invalid login
        InvalidLogin = 7,
    }
}
