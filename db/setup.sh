#!/usr/bin/env bash
# Installs and starts a MariaDB server where none answers, then creates the cs2002 database,
# the user that the tests and the example connect as, and the tables. Safe to run twice.
set -euo pipefail
cd "$(dirname "$0")"
if ! command -v mysqld_safe >/dev/null; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y mariadb-server
fi
if ! mariadb -e 'SELECT 1' >/dev/null 2>&1; then
    mkdir -p /run/mysqld
    chown mysql:mysql /run/mysqld
    mysqld_safe >/dev/null 2>&1 &
    until mariadb -e 'SELECT 1' >/dev/null 2>&1; do sleep 1; done
fi
mariadb <<'SQL'
CREATE DATABASE IF NOT EXISTS cs2002;
CREATE USER IF NOT EXISTS 'csp'@'localhost' IDENTIFIED BY 'csp';
GRANT ALL ON cs2002.* TO 'csp'@'localhost';
GRANT SELECT ON mysql.* TO 'csp'@'localhost';
SQL
mariadb cs2002 < schema.sql
