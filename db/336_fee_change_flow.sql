-- A fee's change request (Account/Chfee_Audit's ShenModify, ShenDelete, AuditShen, AuditBackShen,
-- CancelShen; flow type FeeModifyAudit, the seeded FEEMODIFYAUDIT of 220_workflow_functions): one default flow of
-- one step, audited by the seeded admin, the last, under DEMO's company (Shipping/FeeModify looks the
-- flow up by the user's company); and the fee statuses that a request gives a fee
-- (enum 99024: 3 申请修改 from ShenModify, 4 申请删除 from ShenDelete), which the fee lists name.
INSERT INTO workflow (GID, NAME, DESCRIPTION, [TYPE], ISDEFAULT, ISDELETE, CREATEUSER, COMPANYID) VALUES ('F0000000-0000-0000-0336-000000000001', N'费用修改审核', N'费用修改审核', 3, 1, 0, 'U0000000-0000-0000-0000-000000000001', 'C0000000-0000-0000-0000-000000000001')
INSERT INTO workflow_step (GID, NAME, STEPNO, GROUPID, AUDITOR, NEXTGROUP, ISLAST, WORKFLOWID, DESCRIPTION) VALUES ('F0000000-0000-0000-0336-000000000002', N'审核', 1, 1, 'U0000000-0000-0000-0000-000000000001', '0', 1, 'F0000000-0000-0000-0336-000000000001', N'审核')
INSERT INTO tSysEnumValue (LangID, EnumTypeID, EnumValueID, EnumValueName, DispIndex, VerNo) VALUES (0, '99024', '3', N'申请修改', 3, '1.00')
INSERT INTO tSysEnumValue (LangID, EnumTypeID, EnumValueID, EnumValueName, DispIndex, VerNo) VALUES (0, '99024', '4', N'申请删除', 4, '1.00')
GO
