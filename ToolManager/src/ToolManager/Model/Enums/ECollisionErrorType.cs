namespace ToolManager.Model.Enums
{
    public enum ECollisionErrorType 
    {
        //Error on DisplayNumber
        Number = 0,
        //Error on ItemID integer
        Id = 1,
        //Error on Description
        Description = 2,
        //Error on both Number and ID
        MissingNumberAndId = 3,
        //error on any parameter update
        ParameterViolation = 4
    }
}
