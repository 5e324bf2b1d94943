-- The reference views that the truck screens (TruckMng: business bills ValreRelBs, dispatches
-- ValreRelPc, the stores and tyre screens) read the names of codes from, over the program's own
-- code tables, with the columns and values of the same lists in CommMng's BasicDataRefDAL:
-- vMsTruckVoyInfo (voyages of code_voyno), vMsTruckCtn (container types of code_ctn),
-- vMsTruckOrg (the companies whose CODENAME is the OrgCode a user signs in with),
-- vMsTruckUser (the users by their CODENAME) and vMsTruckFeeType (the fee codes of code_fee).
-- dbo.f_bs_truckNo: the trucks that a business bill's dispatches (tValreRelPcHead.RefBillNo) use.

CREATE VIEW [dbo].[vMsTruckVoyInfo] AS
SELECT DISTINCT VOYNO AS VoyCode, VOYNO AS VoyName, VOYNO AS CodeAndName
  FROM code_voyno WHERE ISNULL(VOYNO, '') <> ''
GO

CREATE VIEW [dbo].[vMsTruckCtn] AS
SELECT CTNID AS CtnCode, CTN AS CtnName, (CTNID + '-' + CTN) AS CodeAndName
  FROM code_ctn
GO

CREATE VIEW [dbo].[vMsTruckOrg] AS
SELECT CODENAME AS OrgCode, [NAME] AS OrgName, (CODENAME + '-' + [NAME]) AS CodeAndName
  FROM company WHERE ISDELETED = 0
GO

CREATE VIEW [dbo].[vMsTruckUser] AS
SELECT GID, CODENAME AS UserCode, SHOWNAME AS UserName, (CODENAME + '-' + SHOWNAME) AS CodeAndName
  FROM [user]
GO

CREATE VIEW [dbo].[vMsTruckFeeType] AS
SELECT GID AS FeeCode, [NAME] AS Name, ([CODE] + '-' + [NAME]) AS CodeAndName
  FROM code_fee
GO

CREATE FUNCTION [dbo].[f_bs_truckNo] (@BillNo varchar(100))
RETURNS varchar(400)
AS
BEGIN
    RETURN (SELECT STRING_AGG(TruckNo, ',') FROM tValreRelPcHead WHERE RefBillNo = @BillNo AND ISNULL(TruckNo, '') <> '')
END
GO
