#!/bin/sh
# Stand-in for the Sample 1.1.0.0 setup program that the update center downloads from the FTP server and
# runs: it installs the newer version with the installer stand-in, whose path is in $INSTALLER.
exec mono "$INSTALLER" ZENMETIX.Sample 1.1.0.0
