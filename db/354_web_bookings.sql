-- MsSeaeOrder's web bookings, as the web booking site keeps them (BookingCargoSpace, its containers and
-- its status names), so that WebAudit lists two to accept or refuse. The statuses are those that MsSeaeOrderDAL sets:
-- CI20150711000002 submitted, ...05 refused, ...06 accepted; CI_BLC_Send/Rec/Refuse a customer's bill sent, taken, refused.
INSERT INTO InfoClass (classID, className, parentID) VALUES
    ('CI20150711000002', N'已提交', 'CI20150711000001'), ('CI20150711000005', N'已拒绝', 'CI20150711000001'), ('CI20150711000006', N'已接受', 'CI20150711000001'),
    ('CI_BLC_Send', N'提单已发送', 'CI_BLC'), ('CI_BLC_Rec', N'提单已接收', 'CI_BLC'), ('CI_BLC_Refuse', N'提单已拒绝', 'CI_BLC')
GO
-- its customer's user, and the forwarder's auditor whom a refusal is mailed from (MsSeaeOrderDAL.SendMailLocalhost)
INSERT INTO userinfo (userid, username, email, Mobile) VALUES ('W0000000-0000-0000-0354-000000000001', N'网上订舱客户', 'booking@client.test', '139'),
    ('W0000000-0000-0000-0354-000000000002', N'订舱审核人', 'audit354@calbero.test', '138')
GO
INSERT INTO BoxTypeInfo (boxType, boxTypeID, del_sign) VALUES ('20GP', 'BT-354-20GP', 0)
GO
INSERT INTO BookingCargoSpace (BSNO, BSDATE, BSSTATUS, FORWARDER, MBLNO, VESSEL, VOYNO, PKGS, KGS, CBM, ETD, INPUTBY, AUDITOR) VALUES
    ('WB354000001', '2026-12-01', 'CI20150711000002', 'FWD', 'WEBMBL354001', 'COSCO ASIA', '012E', 10, 1200, 12.5, '2026-12-20', 'W0000000-0000-0000-0354-000000000001', 'W0000000-0000-0000-0354-000000000002'),
    ('WB354000002', '2026-12-02', 'CI20150711000002', 'FWD', 'WEBMBL354002', 'MSC ANNA', '034W', 20, 2400, 25, '2026-12-22', 'W0000000-0000-0000-0354-000000000001', 'W0000000-0000-0000-0354-000000000002')
GO
INSERT INTO BookingCargoContainer (CTN_ID, BSNO, CTN, CTNNUM, PKGS, KGS, CBM, del_sign) VALUES
    ('C0000000-0000-0000-0354-000000000001', 'WB354000001', 'BT-354-20GP', 1, 10, 1200, 12.5, 0),
    ('C0000000-0000-0000-0354-000000000002', 'WB354000002', 'BT-354-20GP', 2, 20, 2400, 25, 0)
GO
