#!/usr/bin/env bash
# setup.sh: installs what the build, tests and start need, starts MariaDB and makes stockdb anew
# (database, user, schema and sample data).
set -euo pipefail
cd "$(dirname "$0")"

missing=""
for pkg in mono-complete mono-fastcgi-server4 nginx-light mariadb-server; do
    dpkg -s "$pkg" >/dev/null 2>&1 || missing="$missing $pkg"
done
if [ -n "$missing" ]; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y $missing
fi

service mariadb start

mysql <<SQL
DROP DATABASE IF EXISTS stockdb;
CREATE DATABASE stockdb;
CREATE OR REPLACE USER 'stockuser'@'%' IDENTIFIED BY 'stockpass';
GRANT ALL PRIVILEGES ON stockdb.* TO 'stockuser'@'%';
SQL
mysql stockdb < SFSDataAccessLayer/stockdb.sql
mysql stockdb < SFSDataAccessLayer/sampledata.sql
