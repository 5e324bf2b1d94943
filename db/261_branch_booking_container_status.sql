-- MvcShipping's bill screens: the objects that their remaining actions read and
-- that no other file of db/ makes, worked out from their callers.

-- V_ORDER_CTNSTATUS: a branch booking's containers with their booking, as the container status screen
-- (MsOpSubSeaOrder/CtnOpStatus) marks them: it sets CTNSTATUS by CTN_ID, which lands in op_seaorder_ctn.
CREATE VIEW [dbo].[V_ORDER_CTNSTATUS] AS
    SELECT C.CTN_ID, C.BSNO, C.CTNALL, C.CNTRNO, C.SEALNO, C.CTNSTATUS, C.CTNSTATUSDATE,
        B.ORDNO, B.MBLNO, B.VESSEL, B.VOYNO, B.ETD, B.ETA, B.PORTLOAD, B.PORTDISCHARGE
    FROM op_seaorder_ctn C LEFT JOIN op_sub_seaorder B ON (B.BSNO = C.BSNO)
GO
