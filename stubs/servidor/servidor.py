#!/usr/bin/env python3
# Stand-in for the outside servers the app calls, which cannot be had here: the connectivity check
# (http://www.google.com), the line status SOAP service, the version-history JSON service and the
# fares pages. Reached as the app's HTTP proxy (http_proxy), it answers by the request's host and
# path, computing each answer from the data files beside it, read again on every request.
# Usage: python3 servidor.py [PORT]   (0 or absent: a free port; prints "porta N" first)
import json, os, sys, time
from decimal import Decimal, InvalidOperation
from html import escape
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlsplit
from xml.etree import ElementTree as ET

PASTA = os.path.dirname(os.path.abspath(__file__))
NS = "http://status.linhas.example/"
STATUS = ("status.linhas.example", "/api/diretodometro/v1/SituacaoLinhasMetro.asmx")
VERSAO = ("apps.example", "/api/mobile/v1/CheckVersao.asmx/RetornarHistoricoVersoes")
TARIFAS = {("www.transporte.example", "/m/sua-viagem/tarifas.aspx"): "pt",
           ("www.transporte.example", "/m/en/your-trip/fares.aspx"): "en"}


def registros(nome, campos):
    """Lines of a data file split on ';' (blank lines and '#' comments skipped)."""
    with open(os.path.join(PASTA, nome), encoding="utf-8") as f:
        linhas = [l.strip() for l in f]
    return [[c.strip() for c in l.split(";", campos - 1)] for l in linhas if l and not l.startswith("#")]


def data_feed(t):
    t = time.localtime(t)
    return "%d/%d/%d %d:%d:%d" % (t.tm_mday, t.tm_mon, t.tm_year, t.tm_hour, t.tm_min, t.tm_sec)


def numero(texto):
    return Decimal(str(texto).strip().replace(",", "."))


def situacao_linhas():
    agora = data_feed(time.time())
    raiz = ET.Element("situacaoLinhas")
    lista = ET.SubElement(raiz, "linhas")
    for registro in registros("situacao_linhas.txt", 5):
        linha = ET.SubElement(lista, "linha")
        for nome, valor in zip(("codigo", "nome", "tipo", "situacao", "descricao"), registro + [""] * 5):
            ET.SubElement(linha, nome).text = valor
    for nome in ("atualizacao", "atualizacaoViaQuatro", "atualizacaoViaMobilidade"):
        ET.SubElement(raiz, nome).text = agora
    ET.SubElement(raiz, "geracao").text = agora
    resultado = ET.tostring(raiz, encoding="unicode")
    # The result string travels escaped inside the SOAP body.
    return ('<?xml version="1.0" encoding="utf-8"?>'
            '<soap:Envelope xmlns:soap="http://schemas.xmlsoap.org/soap/envelope/"><soap:Body>'
            '<GetSituacaoTodasLinhasResponse xmlns="%s"><GetSituacaoTodasLinhasResult>%s'
            '</GetSituacaoTodasLinhasResult></GetSituacaoTodasLinhasResponse></soap:Body></soap:Envelope>'
            % (NS, escape(resultado, quote=False)))


def historico_versoes(corpo):
    pedido = json.loads(corpo or "{}")
    idioma, conhecida = int(pedido["idiomaId"]), numero(pedido["versaoConhecida"])
    # NumeroVersao goes out as a JSON number (20, 20.5).
    versoes = [{"IdiomaId": int(i), "DescricaoAlteracao": d,
                "NumeroVersao": int(numero(v)) if numero(v) % 1 == 0 else float(numero(v))}
               for i, v, d in registros("historico_versoes.txt", 3)
               if int(i) == idioma and numero(v) > conhecida]
    return json.dumps({"d": versoes}, ensure_ascii=False)


def pagina_tarifas(idioma):
    titulo = {"pt": "Tarifas", "en": "Fares"}[idioma]
    itens = "".join("<tr><td>%s</td><td>%s</td></tr>" % (escape(n), escape(v))
                    for i, n, v in registros("tarifas.txt", 3) if i == idioma)
    return ('<!DOCTYPE html><html lang="%s"><head><meta charset="utf-8"><title>%s</title></head>'
            '<body><h1>%s</h1><table>%s</table></body></html>' % (idioma, titulo, titulo, itens))


class Servidor(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def responder(self, codigo, tipo="text/plain; charset=utf-8", corpo=""):
        dados = corpo.encode("utf-8")
        self.send_response(codigo)
        self.send_header("Content-Type", tipo)
        self.send_header("Content-Length", str(len(dados)))
        self.end_headers()
        if self.command != "HEAD":
            self.wfile.write(dados)

    def atender(self):
        alvo = urlsplit(self.path)
        host = (alvo.netloc or self.headers.get("Host", "")).split(":")[0].lower()
        chave = (host, alvo.path or "/")
        corpo = self.rfile.read(int(self.headers.get("Content-Length") or 0)).decode("utf-8")
        try:
            if chave == ("www.google.com", "/"):
                self.responder(200, "text/html; charset=utf-8", "<html><body>ok</body></html>")
            elif chave == STATUS and self.command == "POST":
                self.responder(200, "text/xml; charset=utf-8", situacao_linhas())
            elif chave == VERSAO and self.command == "POST":
                self.responder(200, "application/json; charset=utf-8", historico_versoes(corpo))
            elif chave in TARIFAS and self.command in ("GET", "HEAD"):
                self.responder(200, "text/html; charset=utf-8", pagina_tarifas(TARIFAS[chave]))
            else:
                self.responder(404, corpo="404 %s %s" % chave)
        except (ValueError, KeyError, InvalidOperation, OSError) as erro:
            self.responder(500, corpo="500 %s" % erro)

    do_GET = do_POST = do_HEAD = atender

    def log_message(self, formato, *args):
        sys.stderr.write("%s\n" % (formato % args))


if __name__ == "__main__":
    servidor = ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1]) if len(sys.argv) > 1 else 0), Servidor)
    print("porta %d" % servidor.server_address[1], flush=True)
    servidor.serve_forever()
