-- The guestbook's database: the build makes milaRia.mdb from this file with sqlite3 (the OLE DB stand-in opens it).
CREATE TABLE milaRia_Text (
  EXID INTEGER PRIMARY KEY AUTOINCREMENT,
  username TEXT, oicq TEXT, email TEXT, homepage TEXT, address TEXT, title TEXT, content TEXT, headpic TEXT,
  ip TEXT, ipclime TEXT, ipinfo TEXT,
  time DATETIME DEFAULT (datetime('now','localtime')),
  recontent TEXT, retime DATETIME,
  auditing BOOLEAN NOT NULL DEFAULT 0
);
CREATE TABLE milaRia_IPShield (
  EXID INTEGER PRIMARY KEY AUTOINCREMENT,
  startip TEXT, endip TEXT,
  status BOOLEAN NOT NULL DEFAULT 0
);
CREATE TABLE milaRia_Config (
  EXID INTEGER PRIMARY KEY AUTOINCREMENT,
  copyRight TEXT
);
INSERT INTO milaRia_Config (copyRight) VALUES ('Copyright © 2026 milaRia 留言本');
CREATE TABLE milaRia_Affiche (
  EXID INTEGER PRIMARY KEY AUTOINCREMENT,
  title TEXT, content TEXT,
  time DATETIME DEFAULT (datetime('now','localtime'))
);
