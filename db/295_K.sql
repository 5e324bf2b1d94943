-- Group K (MVC Import, MvcContainer, CommMng, SysMng): the views that its screens read.

-- A tank's latest inspection and latest insurance (MsCodeCtnTkDAL joins them on LINKGID).
CREATE VIEW [dbo].[v_top_Code_CtnTkInspect] AS
SELECT t.GID, t.LINKGID, t.DEPOT, t.DEPOTDATE, t.INSPECTDATE, t.CYCLE, t.INSPECTCORP
FROM Code_CtnTkInspect t
WHERE t.GID = (SELECT TOP 1 i.GID FROM Code_CtnTkInspect i WHERE i.LINKGID = t.LINKGID ORDER BY i.INSPECTDATE DESC, i.INPUTTIME DESC)
GO

CREATE VIEW [dbo].[v_top_Code_CtnTkInsurance] AS
SELECT t.GID, t.LINKGID, t.BSNO, t.BEGINDATE, t.ENDDATE, t.CORPSNAME
FROM Code_CtnTkInsurance t
WHERE t.GID = (SELECT TOP 1 i.GID FROM Code_CtnTkInsurance i WHERE i.LINKGID = t.LINKGID ORDER BY i.ENDDATE DESC, i.INPUTTIME DESC)
GO

-- A container's latest business card, with the leg it is on now: the return leg once it has a
-- destination, else the outbound one (V... columns), and the tank's status.
CREATE VIEW [dbo].[v_top_opctnbscard] AS
SELECT b.*, c.CTNSTATUS,
    CASE WHEN ISNULL(b.I_DESTPORT, '') <> '' THEN b.I_DESTPORT ELSE b.DESTPORT END AS VDESTPORT,
    CASE WHEN ISNULL(b.I_DESTPORT, '') <> '' THEN b.I_DESTPORT_STATOIN ELSE b.DESTPORT_STATOIN END AS VDESTPORT_STATOIN,
    CASE WHEN ISNULL(b.I_DESTPORT, '') <> '' THEN b.I_DEST_RTCNT_TIME ELSE b.DEST_RTCNT_TIME END AS VDEST_RTCNT_TIME,
    CASE WHEN ISNULL(b.I_DESTPORT, '') <> '' THEN b.I_ARRIVALDATE ELSE b.ARRIVALDATE END AS VETA,
    CASE WHEN ISNULL(b.CURSTATOIN, '') <> '' THEN b.CURSTATOIN WHEN ISNULL(b.I_DESTPORT, '') <> '' THEN b.I_DESTPORT_STATOIN ELSE b.DESTPORT_STATOIN END AS VCURSTATOIN
FROM op_ctnbscard b
LEFT JOIN code_ctntk c ON c.CTNNO = b.CTNNO
WHERE b.GID = (SELECT TOP 1 o.GID FROM op_ctnbscard o WHERE o.CTNNO = b.CTNNO ORDER BY o.PORTLOAD_CNT_TIME DESC, o.INPUTTIME DESC)
GO
