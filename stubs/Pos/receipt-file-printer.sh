#!/bin/sh
# Stand-in for the receipt printer (a device): where no printer is installed, this sets up a
# printer named "ReceiptFile" in the local CUPS that writes every job it gets to a file in a folder
# (PostScript, as Mono's System.Drawing.Printing sends it). The POS prints to it when its setting
# retailPrinter is "ReceiptFile" (VELTELIX QuDongPrint → PrintDocument).
# Needs: apt-get install -y --no-install-recommends cups cups-client   (run as root)
# Usage: sh stubs/Pos/receipt-file-printer.sh [folder]        (default /tmp/receipts)
set -e
dir="${1:-/tmp/receipts}"
mkdir -p "$dir"
chmod 777 "$dir"
cat > /usr/lib/cups/backend/receiptfile <<'BACKEND'
#!/bin/sh
# CUPS backend: each job goes to <folder>/receipt-<job id>.prn (device URI receiptfile:<folder>).
if [ $# -eq 0 ]; then echo 'direct receiptfile "Unknown" "Receipt file printer"'; exit 0; fi
umask 022
dir="${DEVICE_URI#receiptfile:}"
mkdir -p "$dir"
if [ -n "$6" ]; then cat "$6" > "$dir/receipt-$1.prn"; else cat > "$dir/receipt-$1.prn"; fi
exit 0
BACKEND
chmod 755 /usr/lib/cups/backend/receiptfile
pgrep -x cupsd >/dev/null || /usr/sbin/cupsd
i=0; while [ $i -lt 20 ] && ! lpstat -r >/dev/null 2>&1; do sleep 0.5; i=$((i+1)); done
lpadmin -p ReceiptFile -E -v "receiptfile:$dir" -m raw 2>/dev/null
lpstat -p ReceiptFile
