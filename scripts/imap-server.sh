#!/bin/sh
# Local IMAP server for runs and tests: Debian's dovecot-imapd (install it first, e.g.
# apt-get install -y dovecot-imapd; this script installs nothing), listening on 127.0.0.1 only,
# port 143 (STARTTLS) and 993 (TLS). Account: system user msguser, password msgpass, Maildir
# under ~msguser/Maildir, folders separated by "/". The certificate is self-signed for
# localhost/127.0.0.1 (127.0.0.1 also as a DNS name: Mono's TLS matches only DNS names) and is
# added to the machine's trust store (and to Mono's, via cert-sync).
# Run as root. Safe to run again: it keeps the user and certificate and reloads a running server.
set -e
[ "$(id -u)" -eq 0 ] || { echo "imap-server.sh: run as root" >&2; exit 1; }
command -v dovecot >/dev/null || { echo "imap-server.sh: dovecot-imapd is not installed" >&2; exit 1; }

# The mail user.
id msguser >/dev/null 2>&1 || useradd -m -s /usr/sbin/nologin msguser
echo msguser:msgpass | chpasswd

# The certificate, trusted by the machine and by Mono.
CERT=/etc/dovecot/private/msgconverter-localhost.pem
KEY=/etc/dovecot/private/msgconverter-localhost.key
if [ ! -s "$CERT" ] || [ ! -s "$KEY" ]; then
    openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj /CN=localhost \
        -addext "subjectAltName=DNS:localhost,IP:127.0.0.1,DNS:127.0.0.1" -keyout "$KEY" -out "$CERT" 2>/dev/null
    chmod 600 "$KEY"
fi
cp "$CERT" /usr/local/share/ca-certificates/msgconverter-localhost.crt
update-ca-certificates >/dev/null 2>&1
if command -v cert-sync >/dev/null; then cert-sync --quiet /etc/ssl/certs/ca-certificates.crt; fi

# Settings that override Debian's defaults (dovecot.conf reads local.conf last).
cat > /etc/dovecot/local.conf <<CONF
listen = 127.0.0.1
protocols = imap
mail_location = maildir:~/Maildir:LAYOUT=fs
namespace inbox {
  separator = /
}
ssl = yes
ssl_cert = <$CERT
ssl_key = <$KEY
log_path = /var/log/dovecot.log
CONF

# Start, or reload if already running.
if doveadm reload 2>/dev/null; then :; else dovecot; fi

# Wait until both ports answer.
for i in $(seq 1 30); do
    if echo a LOGOUT | openssl s_client -quiet -connect 127.0.0.1:993 -verify_return_error 2>/dev/null | grep -q '^\* OK' &&
       echo a LOGOUT | openssl s_client -quiet -starttls imap -connect 127.0.0.1:143 -verify_return_error 2>/dev/null | grep -q '^\* BYE'; then
        echo "IMAP server answers on 127.0.0.1:143 (STARTTLS) and 127.0.0.1:993 (TLS); user msguser, password msgpass"
        exit 0
    fi
    sleep 1
done
echo "imap-server.sh: dovecot does not answer; see /var/log/dovecot.log" >&2
exit 1
