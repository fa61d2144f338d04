#!/usr/bin/env python3
"""Stand-in (device): the PLC on its serial line, and with --modem the modem in front of it.

A ModBus RTU slave with a byte memory of 64 KiB, on one side of a pty whose other side is linked as COM<n>
in the program's working directory (the driver opens "COM" + n there). It answers what the driver sends:
  0x03 read:  word of register a = mem[a] << 8 | mem[a+1]
  0x06 write: mem[a], mem[a+1] = value (hi, lo); echoes the request
  0x10 write: the q data bytes go to mem[a .. a+q-1]; answers sl 10 aH aL qH qL
  0x6E (110) status: 8 bytes of zeros
  any other function: the error answer sl 00; a frame with a bad CRC or for another slave: no answer.
The CPU model code is held at 0x7FFE (word 0x0300 = GENERICO). It answers only while the line is set to its
baud rate (--baud), as a device would. --dump FILE writes the whole memory to FILE after each write.
Lines on standard input "W addr value" (hex) set a register as 0x06 does, so a contact can be switched on.

--modem: first the AT dialogue of the driver's Modem class (ATV1Q0 -> OK; the dial line is echoed alone,
then RING and CONNECT; ATS0=2 -> OK, then RING and CONNECT), then the ModBus frames go to the PLC above.
"""
import argparse, os, select, sys, termios, time, tty


def crc16(dados):
    crc = 0xFFFF
    for b in dados:
        crc ^= b
        for _ in range(8):
            crc = (crc >> 1) ^ 0xA001 if crc & 1 else crc >> 1
    return crc


def com_crc(dados):
    c = crc16(dados)
    return bytes(dados) + bytes([c & 0xFF, c >> 8])


class CLP:
    def __init__(self, escravo, dump):
        self.mem = bytearray(0x10000)
        self.mem[0x7FFE] = 3
        self.escravo = escravo
        self.dump = dump

    def palavra(self, a):
        return self.mem[a & 0xFFFF] << 8 | self.mem[(a + 1) & 0xFFFF]

    def escreve(self, a, v):
        self.mem[a & 0xFFFF] = v >> 8
        self.mem[(a + 1) & 0xFFFF] = v & 0xFF

    def grava(self):
        if self.dump:
            with open(self.dump, 'wb') as f:
                f.write(self.mem)

    @staticmethod
    def tamanho(q):
        """Length of the request that starts q, or None while it is not known."""
        if len(q) < 2:
            return None
        if q[1] == 0x10:
            return 9 + (q[4] << 8 | q[5]) if len(q) >= 6 else None
        return 8

    def responde(self, q):
        if crc16(q[:-2]) != (q[-2] | q[-1] << 8) or q[0] != self.escravo:
            return None
        f, a, n = q[1], q[2] << 8 | q[3], q[4] << 8 | q[5]
        if f == 0x03:
            r = bytes([q[0], 3, 2 * n]) + b''.join(self.palavra(a + i).to_bytes(2, 'big') for i in range(n))
        elif f == 0x06:
            self.escreve(a, n)
            r = q[:6]
        elif f == 0x10:
            self.mem[a:a + n] = q[7:7 + n]
            r = q[:6]
        elif f == 0x6E:
            r = bytes([q[0], 0x6E, 8]) + bytes(8)
        else:
            r = bytes([q[0], 0])
        if f in (0x06, 0x10):
            self.grava()
        return com_crc(r)


class Modem:
    """AT dialogue; after CONNECT, conectado is set and the bytes go to the PLC."""
    def __init__(self):
        self.linha = b''
        self.conectado = False
        self.agenda = []                      # (time, bytes) to send later

    def recebe(self, dados):
        saida = b''
        for b in dados:
            if b != 13:
                self.linha += bytes([b])
                continue
            cmd, self.linha = self.linha.decode('latin-1').strip(), b''
            agora = time.time()
            if cmd.upper().startswith('ATS7=') and 'DT' in cmd.upper():
                saida += cmd.encode('latin-1') + b'\r'
                self.agenda += [(agora + 1.5, b'\r\nRING\r\n'), (agora + 3.0, b'\r\nCONNECT 9600\r\n')]
            elif cmd.upper().startswith('ATS0='):
                saida += cmd.encode('latin-1') + b'\r\r\nOK\r\n'
                self.agenda += [(agora + 2.0, b'\r\nRING\r\n'), (agora + 4.0, b'\r\nCONNECT 9600\r\n')]
            elif cmd.upper().startswith('AT'):
                saida += cmd.encode('latin-1') + b'\r\r\nOK\r\n'
        return saida

    def pendente(self):
        agora, saida = time.time(), b''
        while self.agenda and self.agenda[0][0] <= agora:
            t, txt = self.agenda.pop(0)
            saida += txt
            if b'CONNECT' in txt:
                self.conectado = True
        return saida


def main():
    ap = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    ap.add_argument('--porta', type=int, default=1, help='n of COMn')
    ap.add_argument('--dir', default='.', help="the program's working directory, where COMn is linked")
    ap.add_argument('--escravo', type=int, default=1)
    ap.add_argument('--baud', type=int, default=9600)
    ap.add_argument('--dump', default='')
    ap.add_argument('--modem', action='store_true')
    arg = ap.parse_args()

    mestre, escravo_fd = os.openpty()
    tty.setraw(escravo_fd)
    link = os.path.join(arg.dir, 'COM%d' % arg.porta)
    if os.path.lexists(link):
        os.remove(link)
    os.symlink(os.ttyname(escravo_fd), link)
    velocidade = getattr(termios, 'B%d' % arg.baud)
    clp = CLP(arg.escravo, arg.dump)
    modem = Modem() if arg.modem else None
    print('CLP simulado em %s -> %s' % (link, os.ttyname(escravo_fd)), flush=True)

    quadro, ultimo = b'', 0.0
    entradas = [mestre, sys.stdin] if not sys.stdin.closed else [mestre]
    try:
        while True:
            prontos, _, _ = select.select(entradas, [], [], 0.02)
            if modem:
                os.write(mestre, modem.pendente())
            if sys.stdin in prontos:
                cmd = sys.stdin.readline()
                if not cmd:
                    entradas = [mestre]
                elif cmd.split()[:1] == ['W']:
                    clp.escreve(int(cmd.split()[1], 16), int(cmd.split()[2], 16))
            if mestre not in prontos:
                if quadro and time.time() - ultimo > 0.05:
                    quadro = b''                      # silence: start again at the next frame
                continue
            dados = os.read(mestre, 1024)
            if modem and not modem.conectado:
                os.write(mestre, modem.recebe(dados))
                continue
            quadro, ultimo = quadro + dados, time.time()
            n = CLP.tamanho(quadro)
            if n is not None and len(quadro) >= n:
                q, quadro = quadro[:n], b''
                if termios.tcgetattr(escravo_fd)[4] != velocidade:
                    continue                          # another baud rate: the PLC hears noise
                r = clp.responde(q)
                if r:
                    os.write(mestre, r)
    except KeyboardInterrupt:
        pass
    finally:
        os.remove(link)


if __name__ == '__main__':
    main()
