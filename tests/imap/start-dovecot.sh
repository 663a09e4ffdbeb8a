#!/usr/bin/env bash
# Starts Debian's Dovecot (dovecot-imapd) as a throwaway IMAP server for the tests: 127.0.0.1, plain IMAP on
# $MSGDR_IMAP_PORT (default 10143), one user $MSGDR_IMAP_USER / $MSGDR_IMAP_PASSWORD (default tester / secret),
# with its own config, mail and sockets under $MSGDR_IMAP_DIR (default /tmp/msgdr-dovecot); no system config is read
# or changed. A server already started there is stopped first; the new one keeps running after the script ends.
set -euo pipefail
port=${MSGDR_IMAP_PORT:-10143}
user=${MSGDR_IMAP_USER:-tester}
pass=${MSGDR_IMAP_PASSWORD:-secret}
dir=${MSGDR_IMAP_DIR:-/tmp/msgdr-dovecot}

[ -f "$dir/dovecot.conf" ] && dovecot -c "$dir/dovecot.conf" stop >/dev/null 2>&1 && sleep 1 || true
rm -rf "$dir"
mkdir -p "$dir/run" "$dir/mail"
internal=$(id -un) login=$(id -un)
# As root, Dovecot's own users (from dovecot-core) run its helpers and own the mail: none of them may be root.
[ "$(id -u)" = 0 ] && internal=dovecot login=dovenull && chown dovecot: "$dir/mail"
printf '%s:{PLAIN}%s:%s:%s::%s\n' "$user" "$pass" "$(id -u $internal)" "$(id -g $internal)" "$dir/mail/$user" > "$dir/users"
sed -e "s|@DIR@|$dir|g" -e "s|@PORT@|$port|g" -e "s|@UID@|$(id -u $internal)|g" \
    -e "s|@INTERNALUSER@|$internal|g" -e "s|@LOGINUSER@|$login|g" "$(dirname "$0")/dovecot.conf" > "$dir/dovecot.conf"
dovecot -c "$dir/dovecot.conf"
for i in $(seq 50); do
    greeting=$( (exec 3<>/dev/tcp/127.0.0.1/$port && timeout 1 head -c 4 <&3) 2>/dev/null || true)
    [ "$greeting" = "* OK" ] && exit 0
    sleep 0.1
done
echo "dovecot did not start; see $dir/dovecot.log" >&2
exit 1
