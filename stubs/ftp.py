#!/usr/bin/python3
# Stand-in for the federation's two FTP servers (ftp.federation.example for Inscricao,
# ftp.sports-federation.example for Filiacao), which cannot be had here: Debian's pyftpdlib on 127.0.0.1 port 21
# with the two accounts the pages use, each writing into its own subfolder of the folder given
# (default /tmp/melrorex-ftp). The setup points both host names at 127.0.0.1 in /etc/hosts.
import os
import sys

from pyftpdlib.authorizers import DummyAuthorizer
from pyftpdlib.handlers import FTPHandler
from pyftpdlib.servers import FTPServer

pasta = sys.argv[1] if len(sys.argv) > 1 else "/tmp/melrorex-ftp"
autorizador = DummyAuthorizer()
for usuario, senha, servidor in (("FTP_USER", "FTP_PASSWORD", "federation"),
                                 ("<FTP_USER>", "<FTP_PASSWORD>", "sports-federation")):
    os.makedirs(os.path.join(pasta, servidor), exist_ok=True)
    autorizador.add_user(usuario, senha, os.path.join(pasta, servidor), perm="elradfmw")

FTPHandler.authorizer = autorizador
FTPServer(("127.0.0.1", 21), FTPHandler).serve_forever()
