namespace ViewModels
{
    /// <summary>
    /// Values travel as ints, so Unknown and Comunication are the same value, 1, and cannot be told
    /// apart once converted.
    /// </summary>
    public enum ErrorType
    {
        Unknown = 1,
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
