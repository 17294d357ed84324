/*
 * Applies organization-change messages to the local department, user and user-relation records,
 * using services obtained from ServiceFactory. One shared instance takes an OrgUnitUpdateInfo and
 * an OperationType in UpdateOrgUnit, which hands the message to one private handler per operation.
 * Handlers look up existing Dept and User records by code, then add, update, move or remove them
 * through IDeptService, IUserService and IUserRelService. getDeptByOrgInfo and getUserRelByOrgInfo
 * build or refresh the entity from the message fields. The add handlers fall back to the edit
 * handlers when a record with the code already exists, and the class holds no state besides its
 * single instance.
 */
using System;
using VALRELIO.Org.ObjectUpdateInterface;
using VALRELIO.Runtime.Biz.Service;
using VALRELIO.Org.Services;
using VALRELIO.Org.Entities;
using VALRELIO.Runtime.DataObject.Entity;
using VALRELIO.Runtime.DataObject.Enums;

namespace VALRELIO.Org.Synchronize
{
    public sealed class SyncToT6
    {
        /// <summary>
        /// Volatile so that a thread reading the field outside the lock sees a fully built instance
        /// during double-checked locking.
        /// </summary>
        private static volatile SyncToT6 _Instance = null;
        /// <summary>
        /// Used only to guard the one-time creation of the instance.
        /// </summary>
        private static object syncRoot = new Object();
        
        public static  SyncToT6 Instance
        {
            get
            {
                // The unlocked check skips locking once the instance exists, and the check inside
                // the lock stops two threads that both saw null from each creating one.
                if (_Instance == null)
                {
                    lock (syncRoot)
                    {
                        if (_Instance == null)
                        {
                            _Instance = new SyncToT6();
                        }
                    }
                }
                return _Instance;
            }
        }
        

        /// <summary>
        /// Every handler returns 0, so the result is 0 on every path. Operation types with an empty
        /// case, and any value not listed, leave the data untouched and also return 0.
        /// </summary>
        public int UpdateOrgUnit(OrgUnitUpdateInfo orgUnitUpdateInfo, OperationType operationType)
        {
            int result=0;
            switch (operationType)
            {
                case OperationType.InsertOrguntInfo:
                    result=AddDept(orgUnitUpdateInfo, operationType);
                    break;
                case OperationType.UpdateOrguntInfo:
                    result=EditDept(orgUnitUpdateInfo,operationType);
                    break;
                case OperationType.DeleteOrguntInfo:
                    // Department deletion passes true, which DelDept forwards as the isDelUser
                    // argument of RemoveChildDept.
                    result=DelDept(orgUnitUpdateInfo,true);
                    break;
                case OperationType.ChangeOrgUnitParent:
                    result=ChangeParentDept(orgUnitUpdateInfo);
                    break;
                case OperationType.InsertUserInfo:
                    result=AddUser(orgUnitUpdateInfo, operationType);
                    break;
                case OperationType.UpdateUserInfo:
                    result = EditUser(orgUnitUpdateInfo, operationType);
                    break;
                case OperationType.DeleteUser:
                    // DeleteUser passes false here, and DeleteUserDeptRel passes true. When
                    // ParentCode is set, the two differ only in the onlyDelPost flag given to
                    // RemoveUserRel.
                    result=DelUser(orgUnitUpdateInfo,false);
                    break;
                case OperationType.ChangeUserMainOrgUnit:
                    result=ChangeUserMainDept(orgUnitUpdateInfo);
                    break;                    
                case OperationType.RemoveAllUserDeptRel:
                    // Takes the same path as DeleteUser. The return value is not kept, so result
                    // stays 0.
                    DelUser(orgUnitUpdateInfo,false);
                    break;
                case OperationType.DeleteUserDeptRel:
                    result=DelUser(orgUnitUpdateInfo,true);
                    break;
                case OperationType.InsertUserRel:
                    result = AddUserRel(orgUnitUpdateInfo);
                    break;
                // Shares the handler with InsertUserRel, which links the user named by OrgUnitCode
                // to the department named by ParentCode.
                case OperationType.InsertUserToORG:
                    result = AddUserRel(orgUnitUpdateInfo);
                    break;
                case OperationType.MoveUserToORG:
                    break;
                case OperationType.RemoveORGUnit:
                    break;
                case OperationType.InsertArea:
                    break;
                case OperationType.UpdateArea:
                    break;
                case OperationType.DeleteArea:
                    break;
                case OperationType.MoveArea:
                    break;
                case OperationType.SortArea:
                    break;
                    
            }
            return result;
        }
        
        /// <summary>
        /// 根据单位code删除部门
        /// </summary>
        /// <param name="deptCode">单位Code-string集合</param>
        public int DeleteDeptByDeptCode(string[] deptCode)
        {
            IDeptService srv = ServiceFactory.GetService<IDeptService>();
            foreach (string code in deptCode)
            {

                Dept dept = srv.GetDeptByDeptCode(code);
                srv.RemoveChildDept(dept.DeptId, true);
            }
            return 0;
        }

        /// <summary>
        /// Works as an upsert. OldCode, when present, takes precedence over OrgUnitCode for the
        /// existence check, so a rename finds the stored user under its previous code.
        /// </summary>
        private int AddUser(OrgUnitUpdateInfo orgUnitUpdateInfo, OperationType opType)
        {
            IUserService userSrv = ServiceFactory.GetService<IUserService>();
            User user = null;
            if (!string.IsNullOrEmpty(orgUnitUpdateInfo.OldCode))
            {
                user = userSrv.GetUserByCode(orgUnitUpdateInfo.OldCode);
            }
            else
            {
                user = userSrv.GetUserByCode(orgUnitUpdateInfo.OrgUnitCode);
            }
            if (user != null)
            {
                // UpdateUserInfo is passed instead of opType because getUserRelByOrgInfo loads the
                // stored user and relation only for that type. With the insert type it would build
                // new objects and update nothing existing.
                EditUser(orgUnitUpdateInfo, OperationType.UpdateUserInfo);
            }
            else
            {
                // New users are added as a relation that carries the user, built from the message
                // fields and the department named by ParentCode.
                UserRel userRel = getUserRelByOrgInfo(orgUnitUpdateInfo, opType);
                ServiceFactory.GetService<IUserRelService>().AddUserRel(userRel, 2);
            }
            return 0;
        }

        /// <summary>
        /// OrgUnitCode names the user and ParentCode names the department. Each id is wrapped in a
        /// one-element array to fit the batch AddUserRelsToDepts call.
        /// </summary>
        private int AddUserRel(OrgUnitUpdateInfo orgUnitUpdateInfo)
        {
            User user = ServiceFactory.GetService<IUserService>().GetUserByCode(orgUnitUpdateInfo.OrgUnitCode);
            Dept dept = ServiceFactory.GetService<IDeptService>().GetDeptByDeptCode(orgUnitUpdateInfo.ParentCode);
            long[] userids = new long[] { user.UserId };
            long[] deptids = new long[] { dept.DeptId };
            ServiceFactory.GetService<IUserRelService>().AddUserRelsToDepts(userids, deptids);
            return 0;
        }

        /// <summary>
        /// OrgUnitCode identifies the department being moved, and ParentCode identifies its new
        /// parent. Both are resolved to ids before the move.
        /// </summary>
        private int ChangeParentDept(OrgUnitUpdateInfo orgUnitUpdateInfo)
        {
            IDeptService srv = ServiceFactory.GetService<IDeptService>();
            Dept dept = srv.GetDeptByDeptCode(orgUnitUpdateInfo.OrgUnitCode);
            Dept parentDept=srv.GetDeptByDeptCode(orgUnitUpdateInfo.ParentCode);
            srv.ChangeParentDept(dept.DeptId,parentDept.DeptId);
            return 0;
        }

        /// <summary>
        /// The user must already have a relation to the department named by ParentCode. That
        /// relation is looked up and marked as the user's main department.
        /// </summary>
        private int ChangeUserMainDept(OrgUnitUpdateInfo orgUnitUpdateInfo)
        {
            IUserRelService userRelSrv = ServiceFactory.GetService<IUserRelService>();
            User user = ServiceFactory.GetService<IUserService>().GetUserByCode(orgUnitUpdateInfo.OrgUnitCode);
            Dept dept = ServiceFactory.GetService<IDeptService>().GetDeptByDeptCode(orgUnitUpdateInfo.ParentCode);
            UserRel userRel=userRelSrv.GetUserRelByUserIdAndDeptId(user.UserId, dept.DeptId);
            userRelSrv.SetUserRelMainDept(new long[]{userRel.UserRelId});
            return 0;
        }
        
        /// <summary>
        /// The whole UserRel, including the refreshed User, is handed to UpdateUserRel.
        /// </summary>
        private int EditUser(OrgUnitUpdateInfo orgUnitUpdateInfo, OperationType opType)
        {
            UserRel userRel = getUserRelByOrgInfo(orgUnitUpdateInfo, opType);
            ServiceFactory.GetService<IUserRelService>().UpdateUserRel(userRel);
            return 0;
        }
        
        /// <summary>
        /// With a ParentCode, only the user's relation to that department is removed, and
        /// onlyDelPost is forwarded. Without one, the user is removed through RemoveUser.
        /// </summary>
        private int DelUser(OrgUnitUpdateInfo orgUnitUpdateInfo,bool onlyDelPost)
        {
            User user=ServiceFactory.GetService<IUserService>().GetUserByCode(orgUnitUpdateInfo.OrgUnitCode);
            Dept dept = null;
            if (!string.IsNullOrEmpty(orgUnitUpdateInfo.ParentCode))
            {
                dept = ServiceFactory.GetService<IDeptService>().GetDeptByDeptCode(orgUnitUpdateInfo.ParentCode);
                UserRel userRel = ServiceFactory.GetService<IUserRelService>().GetUserRelByUserIdAndDeptId(user.UserId, dept.DeptId);
                ServiceFactory.GetService<IUserRelService>().RemoveUserRel(new long[] { userRel.UserRelId }, onlyDelPost);
            }
            else
            {
                ServiceFactory.GetService<IUserRelService>().RemoveUser(user.UserId);
            }
            return 0;

        }

        /// <summary>
        /// Uses the same upsert pattern as AddUser. OldCode takes precedence over OrgUnitCode when
        /// checking whether the department already exists.
        /// </summary>
        private int AddDept(OrgUnitUpdateInfo orgUnitUpdateInfo, OperationType opType)
        {
            IDeptService deptSrv = ServiceFactory.GetService<IDeptService>();
            Dept dept=null;
            if (!string.IsNullOrEmpty(orgUnitUpdateInfo.OldCode))
            {
                dept = deptSrv.GetDeptByDeptCode(orgUnitUpdateInfo.OldCode);
            }
            else
            {
                dept = deptSrv.GetDeptByDeptCode(orgUnitUpdateInfo.OrgUnitCode);
            }
            if (dept != null)
            {
                // UpdateOrguntInfo is passed explicitly so the edit path is taken whichever insert
                // type arrived.
                EditDept(orgUnitUpdateInfo, OperationType.UpdateOrguntInfo);
            }
            else
            {
                dept = getDeptByOrgInfo(orgUnitUpdateInfo, opType);
                // getDeptByOrgInfo sets ParentNodeId from the department found by ParentCode. A
                // positive value creates a child; otherwise the department is created as a root.
                if (dept.ParentNodeId > 0)
                {
                    deptSrv.AddChildDept(dept);
                }
                else
                {
                    deptSrv.CreateDeptRoot(dept);
                }
            }
           
            return 0;
        }

        private int EditDept(OrgUnitUpdateInfo orgUnitUpdateInfo, OperationType opType)
        {
            Dept dept = getDeptByOrgInfo(orgUnitUpdateInfo, opType);
            ServiceFactory.GetService<IDeptService>().UpdateDept(dept);
            return 0;
        }

        /// <summary>
        /// OrgUnitCode identifies the department, and isDelUser is passed through to
        /// RemoveChildDept.
        /// </summary>
        private int DelDept(OrgUnitUpdateInfo orgUnitUpdateInfo,bool isDelUser)
        {
            IDeptService srv=ServiceFactory.GetService<IDeptService>();
            Dept dept = srv.GetDeptByDeptCode(orgUnitUpdateInfo.OrgUnitCode);
            srv.RemoveChildDept(dept.DeptId, isDelUser);
            return 0;
        }

        /// <summary>
        /// Only UpdateUserInfo loads the stored user and relation; other types start from new
        /// objects. In both cases the message fields are then written over them.
        /// </summary>
        private UserRel getUserRelByOrgInfo(OrgUnitUpdateInfo orgUnitUpdateInfo,OperationType opType)
        {
            IUserRelService service = ServiceFactory.GetService<IUserRelService>();
            IDeptService deptService = ServiceFactory.GetService<IDeptService>();
            Dept pDept = deptService.GetDeptByDeptCode(orgUnitUpdateInfo.ParentCode);
            User user = new User();
            UserRel userRel = new UserRel();
            if (opType.Equals(OperationType.UpdateUserInfo))
            {
                if (!string.IsNullOrEmpty(orgUnitUpdateInfo.OldCode))
                {
                    // If no user is found, the ?? keeps the new User, so the relation lookup below
                    // uses that empty user's id.
                    user = ServiceFactory.GetService<IUserService>().GetUserByCode(orgUnitUpdateInfo.OldCode) ?? user;
                }
                else
                {
                    user = ServiceFactory.GetService<IUserService>().GetUserByCode(orgUnitUpdateInfo.OrgUnitCode) ?? user;
                }
                Dept oldParentDept = null;
                if (!string.IsNullOrEmpty(orgUnitUpdateInfo.OldParentIdCode))
                {
                    oldParentDept = deptService.GetDeptByDeptCode(orgUnitUpdateInfo.OldParentIdCode);
                }
                // The relation is looked up under the old parent when OldParentIdCode names a
                // department, and otherwise under the new parent. For example, with
                // OldParentIdCode A and ParentCode B, the relation in A is fetched and then given
                // department B below.
                long deptId = oldParentDept == null ? pDept.DeptId : oldParentDept.DeptId;
                userRel = service.GetUserRelByUserIdAndDeptId(user.UserId,deptId) ?? userRel;
            }
            user.Code = orgUnitUpdateInfo.OrgUnitCode;
            user.Dept = pDept;
            userRel.Dept = user.Dept;
            user.Name = orgUnitUpdateInfo.OrgUnitName;
            // OrgUnitType 0 maps to Male, and any other value maps to Female.
            user.Sex = orgUnitUpdateInfo.OrgUnitType.Equals(0) ? Gender.Male : Gender.Female;
            // F_PASSWORD wins when both keys are present, and F_PWD_MD5 is read only without it.
            // With neither key, the password fields keep whatever the loaded user already had.
            if (orgUnitUpdateInfo.OrgDetails.ContainsKey("F_PASSWORD"))
            {
                user.PassWord = orgUnitUpdateInfo.OrgDetails["F_PASSWORD"];
            }
            else if (orgUnitUpdateInfo.OrgDetails.ContainsKey("F_PWD_MD5"))
            {
                user.PwdMd5 = orgUnitUpdateInfo.OrgDetails["F_PWD_MD5"];
            }
            if (orgUnitUpdateInfo.OrgDetails.ContainsKey("F_MOBILE_PHONE"))
            {
                user.MobilePhone = orgUnitUpdateInfo.OrgDetails["F_MOBILE_PHONE"];
            }
            if (orgUnitUpdateInfo.OrgDetails.ContainsKey("F_ID_NUMBER"))
            {
                user.IdNumber = orgUnitUpdateInfo.OrgDetails["F_ID_NUMBER"];
            }
            if (orgUnitUpdateInfo.OrgDetails.ContainsKey("F_EMAIL"))
            {
                user.Email = orgUnitUpdateInfo.OrgDetails["F_EMAIL"];
            }
            if (orgUnitUpdateInfo.OrgDetails.ContainsKey("F_WORK_PHONE"))
            {
                user.WorkPhone = orgUnitUpdateInfo.OrgDetails["F_WORK_PHONE"];
            }
            if (orgUnitUpdateInfo.OrgDetails.ContainsKey("F_DOCUMENTS_TYPE"))
            {
                user.DocumentsType = orgUnitUpdateInfo.OrgDetails["F_DOCUMENTS_TYPE"];
            }
            // The presence of this key marks the user as mapped. long.Parse throws FormatException
            // on non-numeric text and OverflowException outside the long range.
            if (orgUnitUpdateInfo.OrgDetails.ContainsKey("F_SOURCE_PLATFORM_ID"))
            {
                user.IsMapUser = true;
                user.SourcePlatformId = long.Parse(orgUnitUpdateInfo.OrgDetails["F_SOURCE_PLATFORM_ID"]);
            }
            if (orgUnitUpdateInfo.OrgDetails.ContainsKey("F_SOURCE_USER_ID"))
            {
                user.SourceUserId = long.Parse(orgUnitUpdateInfo.OrgDetails["F_SOURCE_USER_ID"]);
            }
            // The user is attached only at the end, so the returned relation carries every field
            // set above.
            userRel.User = user;
            return userRel;
        }

        /// <summary>
        /// The default is a new Dept whose DeptGroup has IsMapOrg false and a ViewType with Id 0.
        /// It is replaced by the stored department found under OldCode, or else under OrgUnitCode.
        /// </summary>
        private Dept getDeptByOrgInfo(OrgUnitUpdateInfo orgUnitUpdateInfo, OperationType opType)
        {
            IDeptService deptService = ServiceFactory.GetService<IDeptService>();
            ViewType view = new ViewType { Id = 0L };
            DeptGroup dpGroup = new DeptGroup { IsMapOrg = false, ViewType = view };
            Dept orgDept = new Dept { DeptGroup = dpGroup };
            if (!string.IsNullOrEmpty(orgUnitUpdateInfo.OldCode))
            {
                orgDept=deptService.GetDeptByDeptCode(orgUnitUpdateInfo.OldCode) ?? orgDept;
            }
            else if (!string.IsNullOrEmpty(orgUnitUpdateInfo.OrgUnitCode))
            {
                orgDept = deptService.GetDeptByDeptCode(orgUnitUpdateInfo.OrgUnitCode) ?? orgDept;
            }
            // Code is overwritten after the lookup, so a department found by OldCode is renamed to
            // OrgUnitCode.
            orgDept.Code = orgUnitUpdateInfo.OrgUnitCode;
            orgDept.Name = orgUnitUpdateInfo.OrgUnitName;
            
            if (!string.IsNullOrEmpty(orgUnitUpdateInfo.ParentCode))
            {
                Dept parentDept = deptService.GetDeptByDeptCode(orgUnitUpdateInfo.ParentCode);
                // An empty or unknown ParentCode leaves ParentNodeId as it was, either the stored
                // parent or the new Dept's initial value.
                if(parentDept!=null)
                {
                    orgDept.ParentNodeId = parentDept.DeptId;
                }
            }
            // NodeType is set only when it is missing, so a stored department keeps its type on
            // update. For new ones, OrgUnitType 1 gives Position, 2 gives Dummy, and anything else
            // gives Common.
            if (orgDept.NodeType == null)
            {
                orgDept.NodeType = DeptNodeType.Common;
                if (orgUnitUpdateInfo.OrgUnitType.Equals(1))
                {
                    orgDept.NodeType = DeptNodeType.Position;
                }
                else if (orgUnitUpdateInfo.OrgUnitType.Equals(2))
                {
                    orgDept.NodeType = DeptNodeType.Dummy;
                }
            }
            return orgDept;
        }
        
    }
}
