-- The IP database: the build makes ip.mdb from this file with sqlite3. StartIP and EndIP are written
-- as milaRiaConfig.ipQuery.ip computes an address: a*256^3 + b*256^2 + c*256 + d - 1.
CREATE TABLE ip (StartIP INTEGER, EndIP INTEGER, Pos TEXT, Detail TEXT);
INSERT INTO ip VALUES (2130706431, 2147483646, '本机', '本地回环地址');
INSERT INTO ip VALUES (167772159, 184549374, '局域网', '私有地址 10.0.0.0-10.255.255.255');
INSERT INTO ip VALUES (3232235519, 3232301054, '局域网', '私有地址 192.168.0.0-192.168.255.255');
