-- The workflow functions that the workflow DAL (Areas/CommMng/DAL/WorkFlowDAL.cs) and the
-- audit lists of the Account, OA and shipping areas call in SQL, worked out from their callers:
-- a flow (workflow) belongs to a type (workflow_type, named by the code: JieKuanAudit ...); a user
-- goes through his own path for the type (workflow_userPath) or else the type's default flow; its
-- steps (workflow_step) stand in groups, one auditor a row; a bill in a flow has one using row
-- (workflow_using) whose STEPNO is the mask of the steps still waiting in its current group
-- (step n waits while bit 2^n is set) and whose currentid is that group.

-- dbo.GetWorkFlowID: the flow that a user's bills of a type go through: his own path for the type,
-- else the type's default flow (as GetCanChange_UserPath picks it); the type is named by
-- workflow_type.NAME. '' when the type has no flow.
CREATE FUNCTION [dbo].[GetWorkFlowID] (@NAME nvarchar(200), @USERID nvarchar(200))
RETURNS nvarchar(200)
AS
BEGIN
    DECLARE @TYPENO int
    DECLARE @WORKFLOWID nvarchar(200)
    SET @TYPENO = (SELECT TOP 1 TYPENO FROM workflow_type WHERE NAME = @NAME)
    SET @WORKFLOWID = (SELECT TOP 1 p.WORKFLOWID FROM workflow_userPath p INNER JOIN workflow w ON w.GID = p.WORKFLOWID
        WHERE p.USERID = @USERID AND p.WORKFLOWTYPENO = CAST(@TYPENO AS nvarchar(200)) AND ISNULL(w.ISDELETE, 0) = 0)
    IF @WORKFLOWID IS NULL
        SET @WORKFLOWID = (SELECT TOP 1 GID FROM workflow WHERE [TYPE] = @TYPENO AND ISDEFAULT = 1 AND ISNULL(ISDELETE, 0) = 0 ORDER BY CREATETIME)
    RETURN ISNULL(@WORKFLOWID, '')
END
GO

-- dbo.GetBSNOWorkFlowID: the flow of the type named @NAME that a bill stands in (its using row),
-- an unfinished one first; '' when the bill was never submitted to a flow of the type.
CREATE FUNCTION [dbo].[GetBSNOWorkFlowID] (@NAME nvarchar(200), @BSNO nvarchar(200))
RETURNS nvarchar(200)
AS
BEGIN
    DECLARE @WORKFLOWID nvarchar(200)
    SET @WORKFLOWID = (SELECT TOP 1 u.WORKFLOWID FROM workflow_using u INNER JOIN workflow w ON w.GID = u.WORKFLOWID
        INNER JOIN workflow_type t ON t.TYPENO = w.[TYPE]
        WHERE u.BSNO = @BSNO AND t.NAME = @NAME
        ORDER BY ISNULL(u.FINISHED, 0))
    RETURN ISNULL(@WORKFLOWID, '')
END
GO

-- dbo.GetNextStep: the mask of the steps of a flow's group (the sum of 2^STEPNO over its steps,
-- a step number shared by several auditors once), which a bill waits on when it enters the group;
-- 0 for a group without steps (group 0 after the last group: the flow is through).
CREATE FUNCTION [dbo].[GetNextStep] (@WORKFLOWID nvarchar(200), @BSNO nvarchar(200), @GROUPID int)
RETURNS int
AS
BEGIN
    DECLARE @STEPNO int
    DECLARE @MASK int
    SET @MASK = 0
    SELECT @STEPNO = MIN(STEPNO) FROM workflow_step WHERE WORKFLOWID = @WORKFLOWID AND GROUPID = @GROUPID
    WHILE @STEPNO IS NOT NULL
    BEGIN
        SET @MASK = @MASK + CAST(POWER(2, @STEPNO) AS int)
        SELECT @STEPNO = MIN(STEPNO) FROM workflow_step WHERE WORKFLOWID = @WORKFLOWID AND GROUPID = @GROUPID AND STEPNO > @STEPNO
    END
    RETURN @MASK
END
GO

-- dbo.GetUsingStep: how many of a user's steps a bill waits on now: his steps in the bill's
-- current group (currentid) whose bit is still set in the bill's mask (stepno); > 0 where the
-- user may audit the bill (the audit lists' IsAudit).
CREATE FUNCTION [dbo].[GetUsingStep] (@WORKFLOWID nvarchar(200), @CURRENTID int, @USERID nvarchar(200), @STEPNO int)
RETURNS int
AS
BEGIN
    DECLARE @COUNT int
    DECLARE @STEP int
    SET @COUNT = 0
    SELECT @STEP = MIN(STEPNO) FROM workflow_step WHERE WORKFLOWID = @WORKFLOWID AND GROUPID = @CURRENTID AND AUDITOR = @USERID
    WHILE @STEP IS NOT NULL
    BEGIN
        IF (ISNULL(@STEPNO, 0) / CAST(POWER(2, @STEP) AS int)) % 2 = 1
            SET @COUNT = @COUNT + 1
        SELECT @STEP = MIN(STEPNO) FROM workflow_step WHERE WORKFLOWID = @WORKFLOWID AND GROUPID = @CURRENTID AND AUDITOR = @USERID AND STEPNO > @STEP
    END
    RETURN @COUNT
END
GO

-- dbo.GetMinGroupID_2: the first group of a flow in which a user audits (where his rejection is
-- logged and from which the bill starts again); 0 when he audits none.
CREATE FUNCTION [dbo].[GetMinGroupID_2] (@WORKFLOWID nvarchar(200), @USERID nvarchar(200))
RETURNS int
AS
BEGIN
    RETURN ISNULL((SELECT MIN(CAST(GROUPID AS int)) FROM workflow_step WHERE WORKFLOWID = @WORKFLOWID AND AUDITOR = @USERID AND GROUPID > 0), 0)
END
GO

-- The workflow types that the workflow screen (WorkFlow/Edit.aspx) offers, under the type numbers
-- that WorkFlowHelper looks the fee, settlement and fee-change audits up by.
INSERT INTO workflow_type (GID, NAME, DESCRIPTION, TYPENO) VALUES ('C0000000-0000-0000-0220-000000000001', 'FEEAUDIT', N'费用审核', 1)
INSERT INTO workflow_type (GID, NAME, DESCRIPTION, TYPENO) VALUES ('C0000000-0000-0000-0220-000000000002', 'PAYSETTLEAUDIT', N'付费结算审核', 2)
INSERT INTO workflow_type (GID, NAME, DESCRIPTION, TYPENO) VALUES ('C0000000-0000-0000-0220-000000000003', 'FEEMODIFYAUDIT', N'费用修改审核', 3)
GO

-- The announcements' read marks (Message/SysAnnounceClient): SysAnnounceSetDA writes every member
-- of SysAnnounceSetEntity, its CreateTime too.
ALTER TABLE [dbo].[sys_announce_set] ADD [CREATETIME] datetime NULL
GO

-- The kinds of value that a company attribute takes: AttributeCompanyEdit reads a value by the name
-- of its attribute's type, a check box for bool and a text for string.
INSERT INTO attribute_type (GID, NAME, DESCRIPTION, SORT, ISDELETE) VALUES ('Y0000000-0000-0000-0000-000000000002', 'bool', N'是否', 2, 0)
INSERT INTO attribute_type (GID, NAME, DESCRIPTION, SORT, ISDELETE) VALUES ('Y0000000-0000-0000-0000-000000000003', 'string', N'文本', 3, 0)
GO
