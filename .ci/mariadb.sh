#!/usr/bin/env bash
# CI: installs, configures and starts MariaDB with unixODBC and the MariaDB ODBC driver for the ODBC order
# server tests (031 OdbcOrderServer, MySQL mode). Safe to run again: each step checks what is already there.
# Run as root. The test user and password may be changed through BRIRETO_MARIADB_USER/BRIRETO_MARIADB_PASSWORD
# (the tests then need BRIRETO_MARIADB_ODBC, see tests/BrireTo.Tests/Core/OdbcOrderServerTests.cs).
set -e

DB_USER="${BRIRETO_MARIADB_USER:-brireto}"
DB_PASSWORD="${BRIRETO_MARIADB_PASSWORD:-brireto}"
DRIVER="MariaDB Unicode"

# 1. Packages
if [ ! -x /usr/sbin/mariadbd ] \
    || ! command -v odbcinst >/dev/null \
    || ! ls /usr/lib/*/odbc/libmaodbc.so >/dev/null 2>&1; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y mariadb-server unixodbc odbc-mariadb
fi

# 2. Server settings: local TCP only; table names case-insensitive as on Windows, since the order server's
# SQL names its tables both MESSAGES and messages.
CNF=/etc/mysql/mariadb.conf.d/99-brireto.cnf
WANT="[mysqld]
bind-address = 127.0.0.1
port = 3306
lower_case_table_names = 1"
CHANGED=0
if [ "$(cat "$CNF" 2>/dev/null)" != "$WANT" ]; then
    mkdir -p "$(dirname "$CNF")"
    printf '%s\n' "$WANT" > "$CNF"
    CHANGED=1
fi

# 3. Start (no systemd needed: the init script works in containers), restart if the settings changed
if mariadb-admin ping --silent >/dev/null 2>&1; then
    if [ "$CHANGED" = 1 ] || [ "$(mariadb -N -B -e 'SELECT @@lower_case_table_names')" != 1 ]; then
        service mariadb restart
    fi
else
    service mariadb start || { mkdir -p /run/mysqld; chown mysql:mysql /run/mysqld; (mysqld_safe >/dev/null 2>&1 &); }
fi
for i in $(seq 1 30); do
    mariadb-admin ping --silent >/dev/null 2>&1 && break
    sleep 1
done
mariadb-admin ping --silent

# 4. Test user: may create and drop its own databases (brireto*)
mariadb <<SQL
CREATE USER IF NOT EXISTS '$DB_USER'@'localhost' IDENTIFIED BY '$DB_PASSWORD';
CREATE USER IF NOT EXISTS '$DB_USER'@'127.0.0.1' IDENTIFIED BY '$DB_PASSWORD';
ALTER USER '$DB_USER'@'localhost' IDENTIFIED BY '$DB_PASSWORD';
ALTER USER '$DB_USER'@'127.0.0.1' IDENTIFIED BY '$DB_PASSWORD';
GRANT ALL PRIVILEGES ON \`brireto%\`.* TO '$DB_USER'@'localhost';
GRANT ALL PRIVILEGES ON \`brireto%\`.* TO '$DB_USER'@'127.0.0.1';
FLUSH PRIVILEGES;
SQL

# 5. ODBC driver (odbc-mariadb registers it itself on Debian; register it if it is missing)
if ! odbcinst -q -d -n "$DRIVER" >/dev/null 2>&1; then
    odbcinst -i -d -f /usr/share/odbc-mariadb/odbcinst.ini.template
fi

# 6. Check: connect through unixODBC as the test user
echo "SELECT 1" | isql -b -k "Driver={$DRIVER};Server=127.0.0.1;Port=3306;UID=$DB_USER;PWD=$DB_PASSWORD;" >/dev/null
echo "MariaDB ready on 127.0.0.1:3306 (user $DB_USER, ODBC driver \"$DRIVER\")"
