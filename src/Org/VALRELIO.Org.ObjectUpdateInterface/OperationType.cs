/*
 * Names the kinds of change a message can carry: departments, users and their posts, and areas.
 * The receiver chooses how to handle a message by this value.
 */
namespace VALRELIO.Org.ObjectUpdateInterface
{
    public enum OperationType
    {
        InsertOrguntInfo,
        UpdateOrguntInfo,
        DeleteOrguntInfo,
        ChangeOrgUnitParent,
        InsertUserInfo,
        UpdateUserInfo,
        DeleteUser,
        ChangeUserMainOrgUnit,
        RemoveAllUserDeptRel,
        DeleteUserDeptRel,
        InsertUserRel,
        InsertUserToORG,
        MoveUserToORG,
        RemoveORGUnit,
        InsertArea,
        UpdateArea,
        DeleteArea,
        MoveArea,
        SortArea
    }
}
